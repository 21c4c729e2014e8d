/*
 * Holds the per-level game state: it parses the active scene name into a prefix and a numeric ID,
 * tracks lives, mana, gold, the chest and three villager slots, and raises a static event for each
 * change so other managers can react. Progress is written to SaveData by SaveAllGameData, using
 * keys built from the prefix, ID and scene name. All level changes reset timeScale, raise an event
 * and then load the scene through a delayed coroutine, which also blocks pausing. Losing the last
 * life raises PlayerIsDead and reloads the same scene after a short wait.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : UnitySingleton<GameManager>
{
    public static event System.Action OnGameHasStarted;
    public static event System.Action PlayerIsDead;
    public static event System.Action OnEndOfLevel;
    public static event System.Action OnResettingLevel;
    public static event System.Action OnLoadMainMenu;
    public static event System.Action OnLoadNextLevel;
    public static event System.Action OnRestartLevel;
    public static event System.Action<bool> OnPauseTheGame;
    public static event System.Action OnLoadLevel;
    public static event System.Action OnDecreaseLifeCount;
    public static event System.Action OnIncreaseLifeCount;
    public static event System.Action OnUseExtraLife;
    public static event System.Action OnGetMana;
    public static event System.Action OnUseMana;
    public static event System.Action OnFoundVillager;
    public static event System.Action OnFoundChest;
    public static event System.Action<int> OnCollectGold;

    private bool _extraLife;
    private bool _extraOneTimeLife;
    private bool _usedExtraOneTimeLife;

    private int _manaCount;
    private bool _extraMana;

    private bool _gameHasStarted;
    private bool _isLevelLoading;
    private bool _godMode;

    private string _nextLevelName = string.Empty;
    private int _lifeCount = 3;
    private int _defaultLifeCount = 3;
    private int _defaultManaCount = 3;

    private float _durationBeforeLoadTheLevel = 0.5f;
    private float _durationForResetGame = 1.5f;

    /// <summary>
    /// Three fixed slots indexed by villager id, so every id-based method throws for ids outside 0
    /// to 2.
    /// </summary>
    private VillagerState[] _villagers = new VillagerState[]
        {
            new VillagerState(),
            new VillagerState(),
            new VillagerState()
        };

    // Level states
    public string levelName
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    public string levelPrefixName { get; private set; }

    public int levelID { get; private set; }

    public string nextLevelName
    {
        get {
            // Examples: World2_7 gives World2_8, World1_10 gives BossLevel_1, BossLevel_2 gives
            // World3_1 and any TimeLevel gives MainMenu. When no branch matches, the value from
            // the previous call is returned, which starts as an empty string.
            switch (levelPrefixName)
            {
                case "World1":
                case "World2":
                case "World3":
                    if (levelID < 10)
                    {
                        _nextLevelName = levelPrefixName + "_" + (levelID + 1);
                    }
                    else if (levelID == 10)
                    {
                        if (levelPrefixName == "World1")
                        {
                            _nextLevelName = "BossLevel_1";
                        }
                        else if (levelPrefixName == "World2")
                        {
                            _nextLevelName = "BossLevel_2";
                        }
                        else if (levelPrefixName == "World3")
                        {
                            _nextLevelName = "BossLevel_3";
                        }
                    }
                    break;

                case "BossLevel":
                    if (levelID == 1)
                    {
                        _nextLevelName = "World2_1";
                    }
                    else if (levelID == 2)
                    {
                        _nextLevelName = "World3_1";
                    }
                    else if (levelID == 3)
                    {
                        _nextLevelName = "MainMenu";
                    }
                    break;

                case "TimeLevel":
                    _nextLevelName = "MainMenu";
                    break;
            }
            return _nextLevelName;
        }
    }

    public bool gameHasStarted { get { return _gameHasStarted; } }
    public bool isGameOver { get { return lifeCount <= 0 ? true : false; } }
    public bool isLevelDone { get; private set; }
    public int goldCount { get; private set; }
    /// <summary>
    /// Read from SaveData on every access and includes only gold stored by earlier SaveProgress
    /// calls.
    /// </summary>
    public int savedGoldCount { get { return SaveData.GetInt("SavedGoldCount", 0); } }
    /// <summary>
    /// goldCount counts only gold collected since this scene loaded.
    /// </summary>
    public int goldCountTotal { get { return goldCount + savedGoldCount; } }

    // Chest
    public bool foundChest { get; private set; }
    public bool savedFoundChest { get { return SaveData.GetBool("FoundChest_" + levelName, false); } }

    public bool foundChestState { get { return (foundChest || savedFoundChest) ? true : false; } }

    // Villager
    public VillagerState[] villagers { get { return _villagers; } }

    public float levelDuration
    {
        get { return Time.timeSinceLevelLoad; }
    }

    // Player
    public Transform player { get; private set; }

    public bool playerCanGetHit { get; set; }

    // Life
    public int lifeCount { get { return _lifeCount; } }
    /// <summary>
    /// Gives 3, or 4 when _extraLife is set; maxManaCount follows the same rule.
    /// </summary>
    public int maxLifeCount { get { return _extraLife ? _defaultLifeCount + 1 : _defaultLifeCount; } }
    public bool fullHealth { get { return (lifeCount == maxLifeCount) ? true : false; } }
    public bool extraOneTimeLife { get { return _extraOneTimeLife; } }

    // Mana
    public int manaCount { get { return _manaCount; } }
    public int maxManaCount { get { return _extraMana ? _defaultManaCount + 1 : _defaultManaCount; } }
    public bool fullMana { get { return (manaCount == maxManaCount) ? true : false; } }
    public bool extraMana { get { return _extraMana; } }

    private void Awake()
    {
        ParentToSelectedObject.ParentToObjectWithTag(transform, "Managers");

        // Requires a scene name of the form Prefix_Number: World1_3 gives prefix World1 and ID 3.
        // A name without an underscore or without a number after it makes int.Parse throw here.
        levelID = int.Parse(SplittedLevelName(levelName)[1]);
        levelPrefixName = SplittedLevelName(levelName)[0];

        playerCanGetHit = true;

        _extraMana = SaveData.GetBool("ExtraMana", false);
        _extraOneTimeLife = SaveData.GetBool("ExtraOneTimeLife", false);
        // maxManaCount is valid here because _extraMana has already been loaded on the line above.
        _manaCount = SaveData.GetBool("FullManaOnStartup", false) ? maxManaCount : 0;

        for (int i = 0; i < villagers.Length; i++)
        {
            // Key example: Found_World1_Level_3_Villager_0; SaveAllGameData writes the same key
            // format.
            villagers[i].savedFoundVillager = SaveData.GetBool("Found_" + (levelPrefixName) + "_Level_" + levelID + "_Villager_" + i, false);
        }
    }

    public void GameHasStarted()
    {
        _gameHasStarted = true;

        if (OnGameHasStarted != null)
            OnGameHasStarted();
    }

    public void SetPlayer(Transform playerTransform)
    {
        player = playerTransform;
    }

    public void PlayerGetHit()
    {
        if (_godMode || !playerCanGetHit) return;

        // With the extra one-time life, the first hit uses it instead of a life and raises
        // OnUseExtraLife; from then on each hit removes a life.
        if (!extraOneTimeLife || (extraOneTimeLife && _usedExtraOneTimeLife))
        {
            _lifeCount--;
            if (OnDecreaseLifeCount != null)
                OnDecreaseLifeCount();
        }
        else if (extraOneTimeLife && !_usedExtraOneTimeLife)
        {
            _usedExtraOneTimeLife = true;
            
            if (OnUseExtraLife != null)
                OnUseExtraLife();
        }

        // Checked after either branch, so a hit absorbed by the extra one-time life can still end
        // the game if lifeCount was already 0.
        if (lifeCount <= 0)
        {
            GameOver();
        }
    }

    public void CollectGold(int value)
    {
        goldCount += value;

        if (OnCollectGold != null)
            OnCollectGold(goldCountTotal);
    }

    public void CollectLife()
    {
        if (lifeCount < maxLifeCount)
        {
            _lifeCount++;
            if (OnIncreaseLifeCount != null)
                OnIncreaseLifeCount();
        }
    }

    public void CollectMana()
    {
        if (manaCount < maxManaCount)
        {
            // Refills straight to the maximum instead of adding one.
            _manaCount = maxManaCount;

            if (OnGetMana != null)
                OnGetMana();
        }
    }

    public void UseMana()
    {
        if (manaCount > 0)
        {
            _manaCount--;
            if (OnUseMana != null)
                OnUseMana();
        }
    }

    public void FindingTheChest()
    {
        foundChest = true;

        if (OnFoundChest != null)
            OnFoundChest();
    }

    public void SetVillagerName(int id, string villagerName)
    {
        _villagers[id].villagerName = villagerName;
    }

    public void SetVillagerID(int id)
    {
        _villagers[id].villagerID = id;
    }

    public void FoundVillager(int id)
    {
        _villagers[id].foundVillager = true;

        if (OnFoundVillager != null)
            OnFoundVillager();
    }

    public bool GetVillagerStates(int id)
    {
        // Stores the combined value in foundVillagerState and also returns it: true if the
        // villager was found in this run or in saved data.
        return _villagers[id].foundVillagerState = (_villagers[id].foundVillager || _villagers[id].savedFoundVillager) ? true : false;
    }

    public void EndOfLevel()
    {
        isLevelDone = true;
        // Blocks further hits once the level is finished; PauseGame is also refused while
        // isLevelDone is set.
        playerCanGetHit = false;

        SaveProgress();
        
        if (OnEndOfLevel != null)
            OnEndOfLevel();
    }

    public void SaveProgress()
    {
        SaveAllGameData();
    }

    public void LoadMainMenu()
    {
        // WaitForSeconds in LoadLevel runs on scaled time, so timeScale has to be restored first
        // or a load started while paused would never finish.
        Time.timeScale = 1;

        if (OnLoadMainMenu != null)
            OnLoadMainMenu();

        StartCoroutine(LoadLevel("MainMenu"));
    }

    public void LoadNextLevel()
    {
        Time.timeScale = 1;

        if (OnLoadNextLevel != null)
            OnLoadNextLevel();

        StartCoroutine(LoadLevel(nextLevelName));
    }

    public void RestartLevel()
    {
        Time.timeScale = 1;

        if (OnRestartLevel != null)
            OnRestartLevel();

        StartCoroutine(LoadLevel(levelName));
    }

    public void LoadLevelWithName(string level)
    {
        Time.timeScale = 1;

        if (OnLoadLevel != null)
            OnLoadLevel();

        StartCoroutine(LoadLevel(level));
    }

    public void PauseGame()
    {
        // only pause active game
        if (isGameOver || isLevelDone || _isLevelLoading) return;

        if (OnPauseTheGame != null)
            OnPauseTheGame(true);

        // Raised before timeScale drops to 0, so listeners run while time is still running.
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;

        if (OnPauseTheGame != null)
            OnPauseTheGame(false);
    }

    private void GameOver()
    {
        if (PlayerIsDead != null)
            PlayerIsDead();

        // Started by name, so the string must match ResetGame.
        StartCoroutine("ResetGame");
    }

    private IEnumerator ResetGame()
    {
        yield return new WaitForSeconds(_durationForResetGame);

        if (OnResettingLevel != null)
            OnResettingLevel();

        StartCoroutine(LoadLevel(levelName));
    }

    private void SaveAllGameData()
    {
        // Chest and villager states are saved only for levels whose prefix is neither TimeLevel
        // nor BossLevel; gold and the next-level flag are saved for every level.
        if (levelPrefixName != "TimeLevel" && levelPrefixName != "BossLevel")
        {
            // Save chest state
            SaveData.SetBool("FoundChest_" + levelName, foundChestState);

            // Save Villager state
            for (int i = 0; i < villagers.Length; i++)
            {
                SaveData.SetBool("Found_" + (levelPrefixName) + "_Level_" + levelID + "_Villager_" + i, GetVillagerStates(i));

                // Re-read on each pass and raised by one for each villager found during this run,
                // based on foundVillager rather than the saved state.
                int saveVillagerCount = SaveData.GetInt("TotalVillagerCount", 0);
                SaveData.SetInt("TotalVillagerCount", saveVillagerCount + ((villagers[i].foundVillager) ? 1 : 0));
            }
        }

        SaveData.SetInt("SavedGoldCount", goldCountTotal);

        // The nextLevelName getter also assigns _nextLevelName, which the next line uses as the
        // key under which true is stored.
        if (nextLevelName != "MainMenu")
        {
            SaveData.SetBool(_nextLevelName, true);
        }

        SaveData.Save();
    }

    private IEnumerator LoadLevel(string level)
    {
        // Stops PauseGame from pausing during the delay before the scene change.
        _isLevelLoading = true;
        yield return new WaitForSeconds(_durationBeforeLoadTheLevel);

        // No event is raised here; each caller raises its own event before starting this
        // coroutine.
        SceneManager.LoadSceneAsync(level);
    }

    private string[] SplittedLevelName(string levelName)
    {
        char[] delimiterChars = { '_' };
        return levelName.Split(delimiterChars);
    }
}
