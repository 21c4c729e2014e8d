/// <summary>
/// Runs the inherited FocusButton whenever the main menu raises OnCallWorld3Levels while enabled.
/// </summary>
public class World3LevelSelectionButtonFocus : UIButtonFocus
{
	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallWorld3Levels += FocusButton;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallWorld3Levels -= FocusButton;
	}
}
