/// <summary>
/// Runs the inherited FocusButton whenever the main menu raises OnCallOpening.
/// </summary>
public class OptionsButtonFocus : UIButtonFocus
{
	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallOpening += FocusButton;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallOpening -= FocusButton;
	}
}
