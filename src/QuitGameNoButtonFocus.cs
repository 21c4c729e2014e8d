/// <summary>
/// Runs the inherited FocusButton whenever the main menu raises OnCallQuitPanel.
/// </summary>
public class QuitGameNoButtonFocus : UIButtonFocus
{
	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallQuitPanel += FocusButton;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallQuitPanel -= FocusButton;
	}
}
