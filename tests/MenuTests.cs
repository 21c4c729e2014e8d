/*
 * Drives the main menu, and the button layout inside a level, through Play's Click, Drag and Wait
 * helpers. It checks GuiManagerMainMenu's state machine: after each click, the MenuState, the name
 * of the selected object and which panel is visible. Progress saved with SaveData before Load
 * decides which worlds, levels, challenges and cards are unlocked or shown. The tests then check
 * both what the menu displays and the keys it writes back. A played sound shows up as an object
 * named "Audio: " plus the clip name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using State = GuiManagerMainMenu.MenuState;

public class MenuTests : Play
{
    /// <summary>
    /// Counts the enabled Images named exactly the given string anywhere in the scene, so
    /// "FrontFace" counts every card's front face.
    /// </summary>
    private static int EnabledFaces(string prefix) { return Object.FindObjectsOfType<Image>().Count(i => i.name == prefix && i.enabled); }

    [Fact]
    public void EveryScreenShowsItsPanelAloneAndFocusesItsButton()
    {
        SaveData.SetBool("World2_1", true);
        // Unlocking World2_1 and World3_1 lets World2Button and World3Button open their level
        // lists.
        SaveData.SetBool("World3_1", true);
        Load("MainMenu");
        // At the opening screen the focus is on OptionsButton.
        Assert.Equal("OptionsButton", Selected);

        (string click, State state, string selected)[] steps =
        {
            ("StartButton", State.GameTypeSelection, "AdventureButton"),
            ("AdventureButton", State.WorldSelection, "World1Button"),
            ("World1Button", State.World1LevelSelection, "World1_Level1"),
            ("World1LevelsBack", State.WorldSelection, "World1Button"),
            ("World2Button", State.World2LevelSelection, "World2_Level1"),
            ("World2LevelsBack", State.WorldSelection, "World1Button"),
            ("World3Button", State.World3LevelSelection, "World3_Level1"),
            ("World3LevelsBack", State.WorldSelection, "World1Button"),
            ("WorldsBack", State.GameTypeSelection, "AdventureButton"),
            ("ChallengeButton", State.ChallengeLevelSelection, "Challenge1"),
            ("ChallengesBack", State.GameTypeSelection, "AdventureButton"),
            ("GameTypeBack", State.Opening, "OptionsButton"),
            ("OptionsButton", State.Options, "MusicToggle"),
            ("ResetGameButton", State.ResetPanel, "ResetYes"),
            ("ResetNo", State.Options, "MusicToggle"),
            ("OptionsBack", State.Opening, "OptionsButton"),
            ("QuitButton", State.QuitPanel, "QuitNo"),
            ("QuitNo", State.Opening, "OptionsButton"),
            ("CreditsButton", State.CreditsPanel, "Youtube"),
            ("CreditsBack", State.Opening, "OptionsButton"),
        };
        // Each step is a click followed by the expected state and selection; the back buttons of
        // every world's level list return the focus to World1Button.
        foreach ((string click, State state, string selected) in steps)
        {
            Click(click);
            Assert.Equal((state, selected), (MenuState, Selected));
            // Exactly one panel is fully visible and blocks raycasts.
            Assert.Single(GuiManagerMainMenu.Instance.panels, p => p != null && p.alpha == 1f && p.blocksRaycasts);
        }
    }

    [Fact]
    public void TheOpeningPulsesAndTheCardsNotificationFlashesWhileACardCanBeBought()
    {
        // 1500 gold is exactly the card price, so the notification flashes.
        SaveData.SetInt("SavedGoldCount", 1500);
        Load("MainMenu");
        CanvasRenderer start = Find<CanvasRenderer>("StartButton");
        Image notification = Find<Image>("CardsNotification");
        bool[] seen = new bool[2];
        float[] alphas = new float[2];
        for (int i = 0; i < 60; i++)
        {
            Wait(Engine.frameDuration);
            seen[notification.enabled ? 1 : 0] = true;
            // i / 30 keeps the alpha from frames 29 and 59, so the two values differ only if the
            // start button pulses.
            alphas[i / 30] = start.GetAlpha();
        }
        Assert.True(seen[0] && seen[1]);
        Assert.NotEqual(alphas[0], alphas[1]);

        Click("StartButton");
        Wait(0.5f);
        // Leaving the opening screen restores full alpha within 0.5 s.
        Assert.Equal(1f, start.GetAlpha());

        // 1499 gold is one short of the price, so the notification stays off.
        SaveData.SetInt("SavedGoldCount", 1499);
        Load("MainMenu");
        Wait(0.5f);
        Assert.False(Find<Image>("CardsNotification").enabled);
    }

    [Fact]
    public void LevelButtonsShowSavedProgressAndLoadOnlyWhenUnlocked()
    {
        SaveData.SetBool("World1_2", true);
        SaveData.SetBool("Found_World1_Level_1_Villager_0", true);
        SaveData.SetBool("Found_World1_Level_1_Villager_2", true);
        SaveData.SetBool("FoundChest_World1_1", true);
        Load("MainMenu");
        Click("StartButton", "AdventureButton", "World1Button");

        AdventureLevelButtonController first = Find<AdventureLevelButtonController>("World1_Level1");
        // Villagers 0 and 2 of level 1 give two enabled red marks, and the saved chest shows too.
        Assert.Equal(2, first.redButton.Count(i => i.enabled));
        Assert.True(first.chest.enabled);
        Assert.Equal("2", Find<AdventureLevelButtonController>("World1_Level2").levelName.text);
        // The locked level 3 shows an empty label.
        Assert.Equal(string.Empty, Find<AdventureLevelButtonController>("World1_Level3").levelName.text);

        Click("World1_Level3");
        Assert.Equal(State.World1LevelSelection, MenuState);
        // A locked level keeps the state and plays the error sound.
        Assert.NotNull(Find("Audio: ButtonError"));
        Click("World1_Level2");
        // An unlocked level loads with no Wait.
        Assert.Equal("World1_2", Scene);
    }

    [Fact]
    public void LockedWorldsOnlyPlayTheErrorSound()
    {
        Load("MainMenu");
        // Without saved progress, World2 is locked.
        Click("StartButton", "AdventureButton", "World2Button");
        Assert.Equal(State.WorldSelection, MenuState);
        Assert.NotNull(Find("Audio: ButtonError"));
    }

    [Fact]
    public void ChallengeButtonsUnlockByVillagersAndWarnWithTheTarget()
    {
        SaveData.SetInt("TotalVillagerCount", 10);
        SaveData.SetBool("TimeLevel_2Achieved_1_StopwatchCount", true);
        Load("MainMenu");
        Click("StartButton", "ChallengeButton", "Challenge3");

        // Challenge 3 needs 20 villagers and only 10 are saved, so its target is shown in a
        // warning and the state stays the same.
        Assert.Equal("20", Find<Text>("ChallengeTarget").text);
        Assert.Equal(State.ChallengeLevelSelection, MenuState);
        // The saved stopwatch key enables one yellow mark on Challenge2.
        Assert.Single(Find<ChallangeLevelButtonsController>("Challenge2").yellowButton, i => i.enabled);
        Click("ChallengeWarningOk", "Challenge2");
        Wait(0.05f);
        Assert.Equal("TimeLevel_2", Scene);
    }

    [Fact]
    public void CardsAreShuffledBySavedSeedLinkedInAGridAndShowOwnedFaces()
    {
        SaveData.SetInt("SeedNumber", 7);
        SaveData.SetBool("Card_2_Acquired", true);
        Load("MainMenu");
        // Seed 7 gives the same card order on both loads.
        string[] order = Find("CardGrid").GetComponentsInChildren<CardSmallController>().Select(c => c.name).ToArray();
        Load("MainMenu");
        Selectable[] grid = Find("CardGrid").GetComponentsInChildren<Selectable>();

        Assert.Equal(order, grid.Select(c => c.name));
        Assert.Equal(10, order.Distinct().Count());
        // The grid has rows of 5: card 0 goes right to 1 and down to 5, card 4 ends its row, and
        // card 9 goes up to 4.
        Assert.Equal(grid[1], grid[0].navigation.selectOnRight);
        Assert.Equal(grid[5], grid[0].navigation.selectOnDown);
        Assert.Null(grid[4].navigation.selectOnRight);
        Assert.Equal(grid[4], grid[9].navigation.selectOnUp);
        // Only the acquired card 2 shows its face: its front face is on, its back face is hidden,
        // and its big card's front is opaque.
        Assert.Equal(1, EnabledFaces("FrontFace"));
        Assert.False(Find("CardSmall_2").transform.Find("BackFace").GetComponent<Image>().enabled);
        Assert.Equal(1f, Find("CardBig_2").GetComponent<CardBigController>().cardFrontFaceG.alpha);

        Click("CardsButton");
        // Opening the cards selects the first card in shuffled order.
        Assert.Equal(order[0], Selected);
    }

    [Fact]
    public void BuyingACardCostsFifteenHundredGoldOrShowsTheWarning()
    {
        SaveData.SetInt("SavedGoldCount", 2000);
        Load("MainMenu");
        Click("CardsButton", "CardSmall_3");
        Assert.Equal(State.CardBuying, MenuState);
        // The selected object sits under CardBig_3.
        Assert.Equal("CardBig_3", EventSystem().transform.parent.name);

        Click("BuyButton");
        // 2000 - 1500 leaves 500, and card 3 sets HintForHiddenPlaces.
        Assert.Equal(500, SaveData.GetInt("SavedGoldCount", 0));
        Assert.True(SaveData.GetBool("HintForHiddenPlaces"));
        Assert.Equal(1, SaveData.GetInt("CurrentCardCount", 0));
        Assert.Equal(1, EnabledFaces("FrontFace"));
        Wait(0.5f);
        // 500 gold is below the price, so the notification goes off.
        Assert.False(Find<Image>("CardsNotification").enabled);

        Click("BigCardBack", "CardSmall_4", "BuyButton");
        // With 500 gold, buying card 4 shows the warning; OK returns to buying and leaves the card
        // unacquired.
        Assert.Equal(State.CardBuyingWarning, MenuState);
        Assert.NotNull(Find("CardWarning"));
        Click("CardWarningOk");
        Assert.Equal(State.CardBuying, MenuState);
        Assert.False(SaveData.GetBool("Card_4_Acquired"));
    }

    /// <summary>
    /// The selection comes from EventSystem.current, which its OnEnable sets.
    /// </summary>
    private static GameObject EventSystem() { return UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject; }

    [Fact]
    public void MenuButtonConfigurationDragsResetsAndSavesPlaces()
    {
        Load("MainMenu");
        Click("OptionsButton", "ConfigureButtons");
        Assert.Equal("ConfigureButtons", Selected);
        RectTransform jump = (RectTransform)Find("Jump").transform;
        Drag("Jump", 10, 5);
        // Jump starts at x 200, and the drag of (10, 5) moves it to 210.
        Assert.Equal(210f, jump.anchoredPosition.x);
        Click("Reset");
        Assert.Equal(200f, jump.anchoredPosition.x);
        Drag("Jump", -20, 0);
        // 200 - 20 = 180 is saved on Confirm.
        Click("Confirm");
        Assert.Equal(State.Options, MenuState);

        Click("GamepadOn", "ConfigureButtons");
        // With the gamepad on, the configure screen selects nothing.
        Assert.Null(Selected);
        Drag("Jump", 5, 0);
        Load("World1_1");
        // The unconfirmed +5 drag is not saved, so the level shows 180.
        Assert.Equal(180f, ((RectTransform)Find("Jump").transform).anchoredPosition.x);
    }

    [Fact]
    public void LevelButtonConfigurationOpensDragsResetsAndConfirms()
    {
        Load("World1_1");
        RectTransform attack = (RectTransform)Find("Attack").transform;
        Drag("Attack", 7, 0);
        // Before configuring, a drag does not move Attack from 300.
        Assert.Equal(300f, attack.anchoredPosition.x);

        Click("ConfigureButtons");
        Drag("Attack", 7, 0);
        Click("Reset");
        Drag("Attack", 9, 1);
        Click("Confirm");
        Assert.Null(Find("ConfigurePanel"));
        // Reset returns Attack to 300, then +9 gives the saved 309, and Confirm removes the panel.
        Assert.Equal(309f, SaveData.GetFloat("ButtonPlace_Attack_X", 0f));
    }

    [Fact]
    public void QuitYesRaisesQuitAndQuits()
    {
        int quits = 0;
        System.Action counter = () => quits++;
        MainMenuManager.OnQuitGame += counter;
        Load("MainMenu");
        Click("QuitButton", "QuitYes");
        MainMenuManager.OnQuitGame -= counter;

        Assert.Equal(1, quits);
        // QuitYes raises OnQuitGame once and calls Application.Quit.
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ResetYesDeletesProgressKeepsThePurchaseAndReloadsTheMenu()
    {
        SaveData.SetBool("World1_2", true);
        SaveData.SetBool("HasUnlockedADFreeMode", true);
        Load("MainMenu");
        Click("OptionsButton", "ResetGameButton", "ResetYes");
        Wait(0.05f);

        Assert.Equal(State.Opening, MenuState);
        Assert.False(SaveData.GetBool("World1_2"));
        // Reset deletes progress but keeps the ad-free purchase.
        Assert.True(IAPManager.hasAdFreeModeUnlocked);
        Click("StartButton", "AdventureButton", "World1Button");
        // After the reload, level 2 is locked again.
        Assert.Equal(string.Empty, Find<AdventureLevelButtonController>("World1_Level2").levelName.text);
    }
}
