/// <summary>
/// Runs the inherited FocusButton whenever the main menu raises OnCallOptions.
/// </summary>
public class MusicToggleFocus : UIButtonFocus
{
	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallOptions += FocusButton;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallOptions -= FocusButton;
	}
}
