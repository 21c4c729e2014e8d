/// <summary>
/// Runs the inherited FocusButton whenever the main menu raises OnCallWorld2Levels while enabled.
/// </summary>
public class World2LevelSelectionButtonFocus : UIButtonFocus
{
	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallWorld2Levels += FocusButton;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallWorld2Levels -= FocusButton;
	}
}
