using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The main menu's sounds, scene loads, quit and reset. In Awake, before any button's Start reads
/// them, it gives the level, world and challenge buttons their ids and unlocks.
/// </summary>
public class MainMenuManager : UnitySingleton<MainMenuManager>
{
	public static event System.Action OnQuitGame;

	public AudioClip sfxButton;
	public AudioClip sfxButtonError;
	public AudioClip sfxBuyCard;
	public AudioClip[] sfxCardSpesific = new AudioClip[10];

	/// <summary>
	/// The level lists of worlds 1 to 3; their level buttons get ids 1 up in child order.
	/// </summary>
	public Transform[] worldLevelPanels = new Transform[3];
	public Transform challengeLevelPanel;

	private void Awake()
	{
		ParentToSelectedObject.ParentToObjectWithTag(transform, "Managers");

		for (int world = 1; world <= worldLevelPanels.Length; world++) {
			AdventureLevelButtonController[] levelButtons = worldLevelPanels[world - 1].GetComponentsInChildren<AdventureLevelButtonController>();
			for (int i = 0; i < levelButtons.Length; i++) {
				// The unlock key is the level name that GameManager saves, for example "World1_5".
				levelButtons[i].levelPrefixName = "World" + world + "_";
				levelButtons[i].levelId = i + 1;
				levelButtons[i].isUnlocked = IsLevelUnlocked(levelButtons[i].levelPrefixName + levelButtons[i].levelId);
			}
		}

		foreach (WorldButtonController worldButton in FindObjectsOfType<WorldButtonController>()) {
			worldButton.isUnlocked = IsLevelUnlocked("World" + worldButton.worldId + "_1");
		}

		int totalVillagerCount = SaveData.GetInt("TotalVillagerCount", 0);
		ChallangeLevelButtonsController[] challengeButtons = challengeLevelPanel.GetComponentsInChildren<ChallangeLevelButtonsController>();
		for (int i = 0; i < challengeButtons.Length; i++) {
			challengeButtons[i].levelID = i + 1;
			challengeButtons[i].isUnlocked = totalVillagerCount >= challengeButtons[i].targetValue;
		}
	}

	private bool IsLevelUnlocked(string levelName)
	{
		return levelName == "World1_1" || SaveData.GetBool(levelName, false);
	}

	public void LoadlLevel(string levelName)
	{
		SceneManager.LoadSceneAsync(levelName);
	}

	public void QuitGame()
	{
		if (OnQuitGame != null)
			OnQuitGame();

		Application.Quit();
	}

	/// <summary>
	/// The reset panel's Yes: saved progress is deleted and the menu reloaded. The ad-free purchase
	/// was paid for, so it is kept.
	/// </summary>
	public void ResetGame()
	{
		bool hasAdFreeModeUnlocked = IAPManager.hasAdFreeModeUnlocked;
		PlayerPrefs.DeleteAll();
		if (hasAdFreeModeUnlocked) SaveData.SetBool("HasUnlockedADFreeMode", true);
		SaveData.Save();

		SceneManager.LoadScene("MainMenu");
	}
}
