/*
 * On click, resets the configured buttons through GuiManagerMainMenu in the MainMenu scene and
 * through GuiManager in any other scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResetButtonController : MonoBehaviour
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

	private void OnEnable()
	{
		button.onClick.AddListener(ResetButtonClicked);
	}

	private void OnDisable()
	{
		button.onClick.RemoveListener(ResetButtonClicked);
	}

	private void ResetButtonClicked()
	{
		// The scene name is compared as an exact string, so a scene with any other name sends the
		// click to GuiManager.
		if (SceneManager.GetActiveScene().name == "MainMenu") {
			UnitySingleton<GuiManagerMainMenu>.Instance.ResetConfigureButtons();
		} else if (SceneManager.GetActiveScene().name != "MainMenu") {
			UnitySingleton<GuiManager>.Instance.ResetConfigureButtons();
		}
	}
}
