/// <summary>
/// Focuses this buy button when the main menu selects a card whose id matches the CardBigController
/// above it.
/// </summary>
public class BuyButtonController : UIButtonFocus
{
	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallSelectedCard += Focus;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallSelectedCard -= Focus;
	}

	private void Focus(int callingCardId)
	{
		if (GetComponentInParent<CardBigController>().cardID == callingCardId) {
			FocusButton();
		}
	}
}
