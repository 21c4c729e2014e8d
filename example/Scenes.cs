// The scenes as the Unity editor would hold them, built in code on the engine stand-in: the main menu and
// every level name from one builder. Missing art and sounds are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Registers a builder with Engine for every scene name, and each builder makes that scene's
/// objects in code when it loads: the main menu with its managers, screen panels and buttons, or a
/// level with its managers, triggers and button canvas. Buttons are wired straight to methods of
/// managers built in the same scene, so menu buttons switch GuiManagerMainMenu states and level
/// buttons call GameManager. Both builders start with the shared managers and event system, and the
/// main menu hands its panel transforms to the managers that number and unlock the buttons inside
/// them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Both the menu's configure screen and every level build control buttons from these names, and
    /// ButtonConfiguration saves places under "ButtonPlace_" plus the object name, so the menu's
    /// "Left" and a level's "Left" share one saved place.
    /// </summary>
    public static readonly string[] controlButtonNames = { "Left", "Right", "Jump", "Attack" };

    /// <summary>
    /// Three worlds of ten levels and one boss level each, plus five time levels, give 38 level
    /// scenes besides MainMenu; names such as "World2_7" are the same strings MainMenuManager reads
    /// as unlock keys.
    /// </summary>
    public static void RegisterAll()
    {
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        for (int world = 1; world <= 3; world++)
        {
            for (int level = 1; level <= 10; level++) RegisterLevel("World" + world + "_" + level);
            RegisterLevel("BossLevel_" + world);
        }
        for (int level = 1; level <= 5; level++) RegisterLevel("TimeLevel_" + level);
    }

    /// <summary>
    /// Taking the name as a parameter gives each lambda its own copy rather than a shared loop
    /// variable; only the three "BossLevel_" names start with "Boss" and so get a BossManager.
    /// </summary>
    private static void RegisterLevel(string levelName)
    {
        Engine.RegisterScene(levelName, () => BuildLevel(levelName.StartsWith("Boss")));
    }

    /// <summary>
    /// The components go to the constructor, so they exist from creation; SetParent with false
    /// keeps local placement, and a null parent leaves the object at the scene root.
    /// </summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Button is added after the other components; with a null click the onClick list stays empty,
    /// so Program's click command only selects such a button.
    /// </summary>
    public static Button MakeButton(string name, Transform parent, UnityAction click, params Type[] components)
    {
        Button button = Make(name, parent, components).AddComponent<Button>();
        if (click != null) button.onClick.AddListener(click);
        return button;
    }

    private static AudioClip Blank(string name)
    {
        // 4410 samples at 44100 Hz on one channel make a clip a tenth of a second long, not
        // streamed.
        return AudioClip.Create(name, 4410, 1, 44100, false);
    }

    private static Image MakeImage(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Image>();
    }

    private static Text MakeText(string name, Transform parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static void MakeManagersAndEventSystem()
    {
        // The "Managers" tag is the one MainMenuManager's Awake looks up through
        // ParentToSelectedObject to group itself in the hierarchy.
        Make("EventSystem", null, typeof(EventSystem));
        Make("_Managers", null).tag = "Managers";
        Make("AndroidTvDetectionManager", null, typeof(AndroidTvDetectionManager));
        Make("AudioManager", null, typeof(AudioManager));
        Make("_SfxHolder", null).tag = "SfxHolder";
    }

    private static void MakeControlButtons(Transform parent)
    {
        // Buttons sit 100 units apart on y 50: index 0 at (0, 50), index 3 ("Attack") at (300,
        // 50); each has a RectTransform and ButtonConfiguration, so a drag can move it while
        // configuring.
        for (int i = 0; i < controlButtonNames.Length; i++)
        {
            Button control = MakeButton(controlButtonNames[i], parent, null, typeof(RectTransform), typeof(ButtonConfiguration));
            ((RectTransform)control.transform).anchoredPosition = new Vector2(100 * i, 50);
        }
    }

    private static void BuildMainMenu()
    {
        MakeManagersAndEventSystem();
        // Kept so the remove-ad button below can call BuyAdFreeMode on this instance.
        IAPManager iap = Make("IAPManager", null, typeof(IAPManager)).GetComponent<IAPManager>();
        MainMenuManager menu = Make("MainMenuManager", null).AddComponent<MainMenuManager>();
        menu.sfxButton = Blank("Button");
        menu.sfxButtonError = Blank("ButtonError");
        menu.sfxBuyCard = Blank("BuyCard");
        // Ten card sounds, one per card index 0 to 9, the same range as the card prefabs made
        // further down.
        for (int i = 0; i < 10; i++) menu.sfxCardSpesific[i] = Blank("Card_" + i);
        GuiManagerMainMenu gui = Make("GuiManagerMainMenu", null).AddComponent<GuiManagerMainMenu>();
        Make("GlobalAdManager", null, typeof(GlobalAdManager));
        Make("JoystickConnectionStatus", null, typeof(JoystickConnectionStatus));

        Transform canvas = Make("Canvas", null, typeof(RectTransform)).transform;
        // Names each panel after its state, for example "OpeningPanel", and stores its CanvasGroup
        // at the state's enum index, so SetState can show it alone: Opening goes to 0,
        // CreditsPanel to 14; CardBuyingWarning and LevelLoading never get one.
        Func<GuiManagerMainMenu.MenuState, Transform> panel = state =>
        {
            CanvasGroup group = Make(state + "Panel", canvas, typeof(RectTransform), typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            gui.panels[(int)state] = group;
            return group.transform;
        };

        Transform opening = panel(GuiManagerMainMenu.MenuState.Opening);
        Button start = MakeButton("StartButton", opening, gui.CallGameTypeSelection);
        start.gameObject.AddComponent<Text>();
        start.gameObject.AddComponent<CanvasRenderer>();
        start.gameObject.AddComponent<StartButtonTextController>();
        start.gameObject.AddComponent<CanvasRendererFlashEffect>();
        MakeButton("OptionsButton", opening, gui.CallOptions, typeof(OptionsButtonFocus));
        Button cards = MakeButton("CardsButton", opening, gui.CallCardSelection);
        Make("CardsNotification", cards.transform, typeof(Image), typeof(CardsButtonNotificationController));
        MakeButton("QuitButton", opening, gui.CallQuitPanel);
        MakeButton("CreditsButton", opening, gui.CallCreditsPanel);
        Button removeAd = MakeButton("RemoveAdButton", opening, iap.BuyAdFreeMode, typeof(RemoveAdButtonController));
        Button achievement = MakeButton("AchievementButton", opening, null);
        // Moving right from the achievement button leads to the remove-ad button.
        achievement.navigation = new Navigation { selectOnRight = removeAd };
        achievement.gameObject.AddComponent<AchievementButtonNavigation>();

        Transform gameType = panel(GuiManagerMainMenu.MenuState.GameTypeSelection);
        MakeButton("AdventureButton", gameType, gui.CallWordSelection, typeof(AdventureGameTypeButtonFocus));
        MakeButton("ChallengeButton", gameType, gui.CallChallengeLevels);
        MakeButton("GameTypeBack", gameType, gui.CallOpening);

        Transform worlds = panel(GuiManagerMainMenu.MenuState.WorldSelection);
        for (int world = 1; world <= 3; world++)
        {
            // Only world 1's button gets a focus script; worldId is what MainMenuManager turns
            // into the key "World" + id + "_1" to decide the unlock.
            Button worldButton = MakeButton("World" + world + "Button", worlds, null, world == 1 ? new[] { typeof(World1ButtonFocus) } : new Type[0]);
            worldButton.gameObject.AddComponent<WorldButtonController>().worldId = world;
        }
        MakeButton("WorldsBack", worlds, gui.CallGameTypeSelection);

        Type[] firstLevelFocus = { typeof(World1LevelSelectionButtonFocus), typeof(World2LevelSelectionButtonFocus), typeof(World3LevelSelectionButtonFocus) };
        for (int world = 1; world <= 3; world++)
        {
            // Enum arithmetic picks the panel: world 3 gives World1LevelSelection + 2, which is
            // World3LevelSelection.
            Transform levels = panel(GuiManagerMainMenu.MenuState.World1LevelSelection + world - 1);
            // MainMenuManager numbers this panel's AdventureLevelButtonControllers 1 to 10 in
            // child order; the back button added after them has no controller, so it takes no
            // number.
            menu.worldLevelPanels[world - 1] = levels;
            for (int level = 1; level <= 10; level++)
            {
                Button levelButton = MakeButton("World" + world + "_Level" + level, levels, null, level == 1 ? new[] { firstLevelFocus[world - 1] } : new Type[0]);
                AdventureLevelButtonController controller = levelButton.gameObject.AddComponent<AdventureLevelButtonController>();
                controller.redButton = new Image[3];
                // The three villager images and the chest start disabled, and the Number text
                // starts empty.
                for (int i = 0; i < 3; i++) (controller.redButton[i] = MakeImage("Villager" + i, levelButton.transform)).enabled = false;
                (controller.chest = MakeImage("Chest", levelButton.transform)).enabled = false;
                controller.levelName = MakeText("Number", levelButton.transform, string.Empty);
            }
            MakeButton("World" + world + "LevelsBack", levels, gui.CallWordSelection);
        }

        Transform challenges = panel(GuiManagerMainMenu.MenuState.ChallengeLevelSelection);
        menu.challengeLevelPanel = challenges;
        // MainMenuManager gives these buttons levelID 1 to 5 in child order and unlocks each when
        // TotalVillagerCount reaches its targetValue.
        for (int level = 1; level <= 5; level++)
        {
            Button challenge = MakeButton("Challenge" + level, challenges, null, level == 1 ? new[] { typeof(ChallangeLevelSelectionFirstButtonFocus) } : new Type[0]);
            ChallangeLevelButtonsController controller = challenge.gameObject.AddComponent<ChallangeLevelButtonsController>();
            controller.yellowButton = new Image[3];
            for (int i = 0; i < 3; i++) (controller.yellowButton[i] = MakeImage("Stopwatch" + i, challenge.transform)).enabled = false;
        }
        MakeButton("ChallengesBack", challenges, gui.CallGameTypeSelection);
        // The warnings are plain children of the canvas with no CanvasGroup in panels, so SetState
        // hides them with SetActive instead of alpha.
        gui.challengeWarningPanel = Make("ChallengeWarning", canvas);
        gui.challengeWarningTargetText = MakeText("ChallengeTarget", gui.challengeWarningPanel.transform, string.Empty);
        // Ok only hides the warning; the menu state stays on the challenge list.
        MakeButton("ChallengeWarningOk", gui.challengeWarningPanel.transform, () => gui.challengeWarningPanel.SetActive(false));

        Transform cardSelection = panel(GuiManagerMainMenu.MenuState.CardSelection);
        Transform bigCardPanel = panel(GuiManagerMainMenu.MenuState.CardBuying);
        // CallSelectedCard shows the chosen big card through this controller.
        gui.bigCardPanel = bigCardPanel.gameObject.AddComponent<BigCardPanelController>();
        CardInstantiater instantiater = Make("CardInstantiater", cardSelection).AddComponent<CardInstantiater>();
        instantiater.cardGridPanel = (RectTransform)Make("CardGrid", cardSelection, typeof(RectTransform)).transform;
        instantiater.bigCardMainPanel = (RectTransform)bigCardPanel;
        // Index i ties the small prefab, the big prefab and the card id together; the models are
        // built at the root and passed to Engine.MakePrefab.
        for (int i = 0; i < 10; i++)
        {
            CardSmallController small = MakeButton("CardSmall_" + i, null, null, typeof(CardSmallController)).GetComponent<CardSmallController>();
            small.cardBackface = MakeImage("BackFace", small.transform);
            small.cardFrontFace = new[] { MakeImage("FrontFace", small.transform) };
            instantiater.cardsSmall[i] = Engine.MakePrefab(small.gameObject);

            CardBigController big = Make("CardBig", null, typeof(RectTransform), typeof(CardBigController)).GetComponent<CardBigController>();
            big.cardBackFaceG = Make("BackFace", big.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            big.cardFrontFaceG = Make("FrontFace", big.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            // Each buy button calls AcquireCard on its own big card.
            MakeButton("BuyButton", big.transform, big.AcquireCard, typeof(BuyButtonController));
            instantiater.cardsBig[i] = Engine.MakePrefab(big.gameObject);
        }
        MakeButton("CardsBack", cardSelection, gui.CallOpening);
        MakeButton("BigCardBack", bigCardPanel, gui.CallCardSelection);
        gui.cardWarningPanel = Make("CardWarning", canvas);
        MakeText("CardWarningText", gui.cardWarningPanel.transform, "1500");
        MakeButton("CardWarningOk", gui.cardWarningPanel.transform, gui.CloseCardWarningPanel);

        Transform options = panel(GuiManagerMainMenu.MenuState.Options);
        MakeButton("MusicToggle", options, null, typeof(MusicToggleFocus));
        MakeButton("SfxOn", options, () => gui.ToggleSfx(true));
        MakeButton("SfxOff", options, () => gui.ToggleSfx(false));
        // These call the JoystickConnectionStatus instance made near the top of this builder.
        MakeButton("GamepadOn", options, () => JoystickConnectionStatus.Instance.ForceToConnect(true));
        MakeButton("GamepadOff", options, () => JoystickConnectionStatus.Instance.ForceToConnect(false));
        MakeButton("ConfigureButtons", options, gui.EnterConfigureButtons);
        MakeButton("ResetGameButton", options, gui.CallResetPanel);
        MakeButton("OptionsBack", options, gui.CallOpening);

        Transform configure = panel(GuiManagerMainMenu.MenuState.ConfigureButtons);
        // The configure screen reuses the level control buttons, names included, so its saved
        // places carry into levels.
        MakeControlButtons(configure);
        MakeButton("Confirm", configure, null, typeof(ConfirmButtonController), typeof(BlueToothGamepadButtonFocus));
        MakeButton("Reset", configure, null, typeof(ResetButtonController));

        Transform quit = panel(GuiManagerMainMenu.MenuState.QuitPanel);
        // QuitGame raises OnQuitGame, then calls Application.Quit; Program's read loop stops once
        // quitRequested is set.
        MakeButton("QuitYes", quit, menu.QuitGame);
        MakeButton("QuitNo", quit, gui.CallOpening, typeof(QuitGameNoButtonFocus));

        Transform reset = panel(GuiManagerMainMenu.MenuState.ResetPanel);
        // ResetGame deletes saved progress, keeps the ad-free flag and reloads MainMenu.
        MakeButton("ResetYes", reset, menu.ResetGame, typeof(ResetGameYesButtonFocus));
        MakeButton("ResetNo", reset, gui.CallOptions);

        Transform credits = panel(GuiManagerMainMenu.MenuState.CreditsPanel);
        MakeButton("Youtube", credits, null, typeof(YoutubeButtonFocus));
        MakeButton("CreditsBack", credits, gui.CallOpening);
    }

    /// <summary>
    /// Builds one level; only a boss level gets a BossManager, and everything else is the same for
    /// all 38 level names.
    /// </summary>
    private static void BuildLevel(bool isBossLevel)
    {
        MakeManagersAndEventSystem();
        GameManager game = Make("GameManager", null).AddComponent<GameManager>();
        Make("CameraBoundsManager", null, typeof(CameraBoundsManager));
        if (isBossLevel) Make("BossManager", null, typeof(BossManager));
        CardManager cards = Make("CardManager", null).AddComponent<CardManager>();
        cards.life = Engine.MakePrefab(Make("Life", null, typeof(BoxCollider2D)));
        cards.aidFromAllienceVoiceOver = Blank("AidFromAlliance");

        Transform boundsRoot = Make("CameraBoundsRoot", null).transform;
        // The root carries the tag "CameraBoundsRoot" and holds two bound states, each with a min
        // and a max point child.
        boundsRoot.gameObject.tag = "CameraBoundsRoot";
        foreach (string state in new[] { "_BoundsFirstState", "_BoundsSecondState" })
        {
            Transform bounds = Make(state, boundsRoot).transform;
            Make("_MinBoundsPoint", bounds);
            Make("_MaxBoundsPoint", bounds);
        }

        // The "Player" tag is what Program's enter and exit commands look up and what CollectKey
        // and LevelDoorTrigger compare on contact.
        Make("Player", null, typeof(BoxCollider2D)).tag = "Player";
        Make("Key", null, typeof(BoxCollider2D), typeof(CollectKey));
        GameObject door = Make("Door", null, typeof(SpriteRenderer), typeof(BoxCollider2D));
        Door doorTrigger = Make("DoorTrigger", door.transform, typeof(BoxCollider2D)).AddComponent<Door>();
        doorTrigger.doorOpened = new Sprite { name = "DoorOpened" };
        doorTrigger.sfxClip = Blank("DoorUnlock");
        doorTrigger.sfxDoorOpen = Blank("DoorOpen");
        LevelDoorTrigger levelDoor = Make("LevelDoor", null, typeof(BoxCollider2D)).AddComponent<LevelDoorTrigger>();
        levelDoor.exitPoint = Make("ExitPoint", levelDoor.transform).transform;
        // LevelDoor sits at the origin, so a player entering it is moved to world position (50, 0,
        // 0).
        levelDoor.exitPoint.localPosition = new Vector3(50f, 0f, 0f);
        Make("HiddenPlace", null, typeof(BoxCollider2D), typeof(HiddenPlaceTrigger));
        Make("EndOfLevel", null, typeof(BoxCollider2D), typeof(EndOfLevelTrigger));
        EnemiesHealthBar bar = Make("EnemyHealthBar", null, typeof(SpriteRenderer)).AddComponent<EnemiesHealthBar>();
        bar.health = 50;
        bar.redBar = Make("RedBar", bar.transform, typeof(SpriteRenderer)).transform;

        GuiManager gui = Make("GuiManager", null).AddComponent<GuiManager>();
        Transform canvas = Make("Canvas", null, typeof(RectTransform)).transform;
        // These buttons call GameManager on the same level, which also supplies the lives, mana
        // and gold shown in Program's status.
        MakeButton("Pause", canvas, game.PauseGame);
        MakeButton("Resume", canvas, game.ResumeGame);
        MakeButton("Restart", canvas, game.RestartLevel);
        MakeButton("MainMenu", canvas, game.LoadMainMenu);
        MakeButton("NextLevel", canvas, game.LoadNextLevel);
        MakeButton("ConfigureButtons", canvas, gui.EnterConfigureButtons);
        MakeControlButtons(canvas);
        gui.configurePanel = Make("ConfigurePanel", canvas);
        MakeButton("Confirm", gui.configurePanel.transform, null, typeof(ConfirmButtonController));
        MakeButton("Reset", gui.configurePanel.transform, null, typeof(ResetButtonController));
        // Inactive objects are not found by Program's object search, so Confirm and Reset can't be
        // clicked until GuiManager.EnterConfigureButtons activates this panel.
        gui.configurePanel.SetActive(false);
    }
}
