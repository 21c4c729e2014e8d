/// <summary>
/// Runs the inherited FocusButton on OnCallCardSelection; CardInstantiater adds it only to the
/// first grid card.
/// </summary>
public class FirstCardButtonFocus : UIButtonFocus
{
	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallCardSelection += FocusButton;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallCardSelection -= FocusButton;
	}
}
