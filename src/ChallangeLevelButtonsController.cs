/*
 * Drives one challenge-level button. For an unlocked level, Start counts up to three saved
 * stopwatch flags and lights that many yellow icons. A click only acts in the
 * ChallengeLevelSelection state. An unlocked level switches the menu to LevelLoading and loads the
 * scene TimeLevel_<id>. A locked level opens the challenge warning panel with targetValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallangeLevelButtonsController : MonoBehaviour
{
	public int levelID { get; set; }
	public bool isUnlocked { get; set; }
	public Image[] yellowButton;

	private string levelPrefixName = "TimeLevel_";
	private int _targetValueMultiplier = 10;
	private int _stopwatchCount;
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
	/// Computed as 10 × (levelID − 1): level 1 gives 0 and level 4 gives 30.
	/// </summary>
	public int targetValue
	{
		get {
			return (_targetValueMultiplier * (levelID - 1));
		}
	}

	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallChallengeLevels += Focus;

		button.onClick.AddListener(LevelButtonClicked);
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallChallengeLevels -= Focus;
		button.onClick.RemoveListener(LevelButtonClicked);
	}

	public void Start()
	{
		if (!isUnlocked) {
			return;
		}

		for (int i = 0; i < 3; i++) {
			// Keys look like TimeLevel_<id>Achieved_<i>_StopwatchCount; for example, level 2
			// checks TimeLevel_2Achieved_0_StopwatchCount through _2.
			if (SaveData.GetBool(levelPrefixName + levelID + "Achieved_" + i + "_StopwatchCount", false)) {
				_stopwatchCount++;
			}
		}

		// Only the count is kept, so icons fill from index 0; yellowButton needs as many entries
		// as stopwatches found, at most 3.
		for(int i = 0; i < _stopwatchCount; i++) {
			yellowButton[i].enabled = true;
		}
	}

	private void LevelButtonClicked()
	{
		if (UnitySingleton<GuiManagerMainMenu>.Instance.menuState == GuiManagerMainMenu.MenuState.ChallengeLevelSelection) {
			if (isUnlocked == true) {
				UnitySingleton<GuiManagerMainMenu>.Instance.menuState = GuiManagerMainMenu.MenuState.LevelLoading;
				UnitySingleton<MainMenuManager>.Instance.LoadlLevel(levelPrefixName + levelID.ToString());

				if (UnitySingleton<MainMenuManager>.Instance.sfxButton != null) {
					UnitySingleton<AudioManager>.Instance.PlayOneShot(UnitySingleton<MainMenuManager>.Instance.sfxButton, 1f);
				}
			} else {
				UnitySingleton<GuiManagerMainMenu>.Instance.OnCallChallengeWarningPanel(targetValue);
			}
		}
	}

	private void Focus()
	{

	}
}
