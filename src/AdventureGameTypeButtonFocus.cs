/// <summary>
/// Runs the inherited FocusButton whenever the main menu raises OnCallGameTypeSelection while this
/// component is enabled.
/// </summary>
public class AdventureGameTypeButtonFocus : UIButtonFocus
{
	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallGameTypeSelection += FocusButton;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallGameTypeSelection -= FocusButton;
	}
}
