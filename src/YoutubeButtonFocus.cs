/// <summary>
/// Runs the inherited FocusButton whenever the main menu raises OnCallCreditsPanel.
/// </summary>
public class YoutubeButtonFocus : UIButtonFocus
{
	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallCreditsPanel += FocusButton;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallCreditsPanel -= FocusButton;
	}
}
