/*
 * Opens one world's level list when its button is clicked. An unlocked button calls
 * CallWorld1Levels, CallWorld2Levels or CallWorld3Levels on GuiManagerMainMenu according to
 * worldId and plays the button sound. A locked button plays only the error sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldButtonController : MonoBehaviour
{
	public bool isUnlocked { get; set; }
	public int worldId;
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
		button.onClick.AddListener(LevelButtonClicked);
	}

	private void OnDisable()
	{
		button.onClick.RemoveListener(LevelButtonClicked);
	}

	private void LevelButtonClicked()
	{
		if (isUnlocked == true) {
			
			// A worldId other than 1, 2 or 3 opens nothing but still plays the click sound.
			if (worldId == 1) {
				UnitySingleton<GuiManagerMainMenu>.Instance.CallWorld1Levels();
			} else if (worldId == 2) {
				UnitySingleton<GuiManagerMainMenu>.Instance.CallWorld2Levels();
			} else if (worldId == 3) {
				UnitySingleton<GuiManagerMainMenu>.Instance.CallWorld3Levels();
			}

			// Each sound is skipped when MainMenuManager has no clip assigned for it.
			if (UnitySingleton<MainMenuManager>.Instance.sfxButton != null) {
				UnitySingleton<AudioManager>.Instance.PlayOneShot(UnitySingleton<MainMenuManager>.Instance.sfxButton, 1f);
			}
		} else {
			if (UnitySingleton<MainMenuManager>.Instance.sfxButtonError != null) {
				UnitySingleton<AudioManager>.Instance.PlayOneShot(UnitySingleton<MainMenuManager>.Instance.sfxButtonError, 1f);
			}
		}
	}
}
