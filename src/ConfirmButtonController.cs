/*
 * On click, exits the button-configuration screen through GuiManagerMainMenu in the MainMenu scene
 * and through GuiManager in every other scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ConfirmButtonController : MonoBehaviour
{
	private Button _button;

	private Button button
	{
		get {
			if (_button == null) {
				_button = GetComponent<Button>();
			}
			return _button;
		}
	}

	/// <summary>
	/// The listener is added on enable and removed on disable, so re-enabling the object never
	/// registers it twice.
	/// </summary>
	private void OnEnable()
	{
		button.onClick.AddListener(ConfirmButtonClicked);
	}

	private void OnDisable()
	{
		button.onClick.RemoveListener(ConfirmButtonClicked);
	}

	private void ConfirmButtonClicked()
	{
		if (SceneManager.GetActiveScene().name == "MainMenu") {
			UnitySingleton<GuiManagerMainMenu>.Instance.ExitConfigureButtons();
		} else if (SceneManager.GetActiveScene().name != "MainMenu") {
			UnitySingleton<GuiManager>.Instance.ExitConfigureButtons();
		}
	}
}
