/// <summary>
/// Runs the inherited FocusButton whenever the main menu raises OnCallChallengeLevels while
/// enabled.
/// </summary>
public class ChallangeLevelSelectionFirstButtonFocus : UIButtonFocus
{
	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallChallengeLevels += FocusButton;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallChallengeLevels -= FocusButton;
	}
}
