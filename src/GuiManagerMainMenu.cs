using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's screens. Each state has one panel, shown alone through its CanvasGroup, so the
/// scripts of hidden screens stay enabled and keep listening. Each call sets the state, shows its
/// panel and raises its event. The two warnings are shown over the current panel.
/// </summary>
public class GuiManagerMainMenu : UnitySingleton<GuiManagerMainMenu>
{
	public enum MenuState
	{
		Opening,
		GameTypeSelection,
		WorldSelection,
		World1LevelSelection,
		World2LevelSelection,
		World3LevelSelection,
		ChallengeLevelSelection,
		CardSelection,
		CardBuying,
		CardBuyingWarning,
		Options,
		ConfigureButtons,
		QuitPanel,
		ResetPanel,
		CreditsPanel,
		LevelLoading
	}

	public static event Action OnCallOpening;
	public static event Action OnCallGameTypeSelection;
	public static event Action OnCallWordSelection;
	public static event Action OnCallWorld1Levels;
	public static event Action OnCallWorld2Levels;
	public static event Action OnCallWorld3Levels;
	public static event Action OnCallChallengeLevels;
	public static event Action OnCallCardSelection;
	public static event Action<int> OnCallSelectedCard;
	public static event Action OnCallOptions;
	public static event Action OnEnterConfigureButtons;
	public static event Action OnCallQuitPanel;
	public static event Action OnCallResetPanel;
	public static event Action OnCallCreditsPanel;
	public static event Action<bool> OnToggleSfx;

	public MenuState menuState { get; set; }

	/// <summary>
	/// Indexed by MenuState. CardBuyingWarning and LevelLoading have no panel of their own.
	/// </summary>
	public CanvasGroup[] panels = new CanvasGroup[16];
	public BigCardPanelController bigCardPanel;
	public GameObject cardWarningPanel;
	public GameObject challengeWarningPanel;
	public Text challengeWarningTargetText;

	private void OnEnable()
	{
		CardBigController.OnCallWarningPanel += CallCardWarningPanel;
	}

	private void OnDisable()
	{
		CardBigController.OnCallWarningPanel -= CallCardWarningPanel;
	}

	private void Start()
	{
		CallOpening();
	}

	public void CallOpening() { Call(MenuState.Opening, OnCallOpening); }

	public void CallGameTypeSelection() { Call(MenuState.GameTypeSelection, OnCallGameTypeSelection); }

	public void CallWordSelection() { Call(MenuState.WorldSelection, OnCallWordSelection); }

	public void CallWorld1Levels() { Call(MenuState.World1LevelSelection, OnCallWorld1Levels); }

	public void CallWorld2Levels() { Call(MenuState.World2LevelSelection, OnCallWorld2Levels); }

	public void CallWorld3Levels() { Call(MenuState.World3LevelSelection, OnCallWorld3Levels); }

	public void CallChallengeLevels() { Call(MenuState.ChallengeLevelSelection, OnCallChallengeLevels); }

	public void CallCardSelection() { Call(MenuState.CardSelection, OnCallCardSelection); }

	public void CallOptions() { Call(MenuState.Options, OnCallOptions); }

	public void CallQuitPanel() { Call(MenuState.QuitPanel, OnCallQuitPanel); }

	public void CallResetPanel() { Call(MenuState.ResetPanel, OnCallResetPanel); }

	public void CallCreditsPanel() { Call(MenuState.CreditsPanel, OnCallCreditsPanel); }

	public void CallSelectedCard(int cardId)
	{
		SetState(MenuState.CardBuying);
		// The big card is shown first, so its buy button is enabled and listening for the event.
		bigCardPanel.ShowCard(cardId);

		if (OnCallSelectedCard != null)
			OnCallSelectedCard(cardId);
	}

	public void EnterConfigureButtons()
	{
		ButtonConfiguration.Enter();
		Call(MenuState.ConfigureButtons, OnEnterConfigureButtons);
	}

	/// <summary>
	/// The Confirm button: saves the places and goes back to the options.
	/// </summary>
	public void ExitConfigureButtons()
	{
		ButtonConfiguration.Exit();
		CallOptions();
	}

	public void ResetConfigureButtons()
	{
		ButtonConfiguration.ResetPlaces();
	}

	public void ToggleSfx(bool isOn)
	{
		if (OnToggleSfx != null)
			OnToggleSfx(isOn);
	}

	/// <summary>
	/// Shows the warning of a locked challenge level with the villager count it needs.
	/// </summary>
	public void OnCallChallengeWarningPanel(int targetValue)
	{
		challengeWarningTargetText.text = targetValue.ToString();
		challengeWarningPanel.SetActive(true);
	}

	/// <summary>
	/// Closing the card warning returns to the big card.
	/// </summary>
	public void CloseCardWarningPanel()
	{
		cardWarningPanel.SetActive(false);
		menuState = MenuState.CardBuying;
	}

	private void CallCardWarningPanel()
	{
		cardWarningPanel.SetActive(true);
	}

	private void Call(MenuState state, Action menuEvent)
	{
		SetState(state);

		if (menuEvent != null)
			menuEvent();
	}

	private void SetState(MenuState state)
	{
		menuState = state;
		cardWarningPanel.SetActive(false);
		challengeWarningPanel.SetActive(false);

		for (int i = 0; i < panels.Length; i++)
		{
			if (panels[i] != null)
			{
				panels[i].alpha = (i == (int)state) ? 1f : 0f;
				panels[i].blocksRaycasts = (i == (int)state);
			}
		}
	}
}
