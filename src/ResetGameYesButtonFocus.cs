/// <summary>
/// Runs the inherited FocusButton whenever the main menu raises OnCallResetPanel.
/// </summary>
public class ResetGameYesButtonFocus : UIButtonFocus
{
	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallResetPanel += FocusButton;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallResetPanel -= FocusButton;
	}
}
