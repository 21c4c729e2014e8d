/// <summary>
/// Runs the inherited FocusButton whenever the main menu raises OnCallWordSelection.
/// </summary>
public class World1ButtonFocus : UIButtonFocus
{
	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallWordSelection += FocusButton;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallWordSelection -= FocusButton;
	}
}
