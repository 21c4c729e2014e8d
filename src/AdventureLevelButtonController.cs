/*
 * Drives one adventure-level button on the world level-select screens. For an unlocked level,
 * Start counts the saved villager flags and the chest flag for this level, then lights the
 * matching icons and shows the level number. A click only acts while the menu is in one of the
 * three world level-selection states. An unlocked level switches the menu to LevelLoading and
 * loads the scene named by prefix plus id. A locked level plays the error sound. levelId,
 * levelPrefixName and isUnlocked are public and read by Start, so they must be set before it runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdventureLevelButtonController : MonoBehaviour
{
    public int levelId { get; set; }
    public string levelPrefixName { get; set; }
	public bool isUnlocked { get; set; }
	private Button _button;
	public Image[] redButton;
	public Image chest;
	public Text levelName;
	private int _savedVillager;

	/// <summary>
	/// Fetches the Button on first access and caches it, so that OnEnable and OnDisable share one
	/// reference.
	/// </summary>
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
		GuiManagerMainMenu.OnCallWorld1Levels += FocusWorld1;
		GuiManagerMainMenu.OnCallWorld2Levels += FocusWorld2;
		GuiManagerMainMenu.OnCallWorld3Levels += FocusWorld3;

		button.onClick.AddListener(LevelButtonClicked);
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallWorld1Levels -= FocusWorld1;
		GuiManagerMainMenu.OnCallWorld2Levels -= FocusWorld2;
		GuiManagerMainMenu.OnCallWorld3Levels -= FocusWorld3;
		button.onClick.RemoveListener(LevelButtonClicked);
	}

	public void Start()
	{
		if (!isUnlocked) {
			return;
		}

		// ayri ayri hangi koyluye gittigini ve ordan kac tane aldigini kontrol etmek yerine
		// kac tane aldigimizi kaydedip o sayi kadar koylu hucresini aktif hale getircez

		for (int i = 0; i < 3; i++) {
			// Keys follow Found_<prefix>Level_<id>_Villager_<i>; for example, prefix A and id 3
			// give Found_ALevel_3_Villager_0 through _2.
			if (SaveData.GetBool("Found_" + levelPrefixName + "Level_" + (levelId) + "_Villager_" + i, false)) {
				_savedVillager++;
			}
		}

		// Only the count is kept, so icons fill from index 0 upward; redButton needs at least as
		// many entries as villagers found, up to 3.
		for (int i = 0; i < _savedVillager; i++) {
			redButton[i].enabled = true;
		}

		// The chest key has no separator between prefix and id; for example, prefix A and id 3
		// give FoundChest_A3.
		if (SaveData.GetBool("FoundChest_" + levelPrefixName + levelId, false))
        {
			chest.enabled = true;
        }

		levelName.text = (levelId).ToString();
	}

	private void LevelButtonClicked()
	{
		if (UnitySingleton<GuiManagerMainMenu>.Instance.menuState == GuiManagerMainMenu.MenuState.World1LevelSelection ||
		UnitySingleton<GuiManagerMainMenu>.Instance.menuState == GuiManagerMainMenu.MenuState.World2LevelSelection ||
		UnitySingleton<GuiManagerMainMenu>.Instance.menuState == GuiManagerMainMenu.MenuState.World3LevelSelection)
		{
			if (isUnlocked == true) {
				UnitySingleton<GuiManagerMainMenu>.Instance.menuState = GuiManagerMainMenu.MenuState.LevelLoading;
				// The scene name is prefix plus id, so prefix A with id 4 loads A4.
				UnitySingleton<MainMenuManager>.Instance.LoadlLevel(levelPrefixName + levelId.ToString());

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

	private void FocusWorld1()
	{
	}

	private void FocusWorld2()
	{

	}

	private void FocusWorld3()
	{
	}
}
