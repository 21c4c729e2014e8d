/// <summary>
/// Runs the inherited FocusButton whenever the main menu raises OnCallWorld1Levels while enabled.
/// </summary>
public class World1LevelSelectionButtonFocus : UIButtonFocus
{
	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallWorld1Levels += FocusButton;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallWorld1Levels -= FocusButton;
	}
}
