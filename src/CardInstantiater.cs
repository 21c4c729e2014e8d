using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the card screen. It shuffles 10 small cards into a 5×2 grid, links their gamepad
/// navigation, and fills the big card panel.
/// </summary>
public class CardInstantiater : MonoBehaviour
{
	public RectTransform cardGridPanel;
	public RectTransform bigCardMainPanel;
	public GameObject[] cardsSmall = new GameObject[10];
	public GameObject[] cardsBig = new GameObject[10];

	private void Awake()
	{
		// The shuffle runs before instantiation, so grid order follows the saved seed.
		RandomizeArray(cardsSmall);

		Selectable[] cardSelectables = new Selectable[10];

		for (int i = 0; i < 10; i++) {

			GameObject _tempCard = Instantiate(cardsSmall[i], cardGridPanel, false);
			_tempCard.name = cardsSmall[i].name;

			// guide the ui to select this object when moving up or down
			if (i == 0) {
				// The card in the first slot receives the focus component and its name is saved.
				_tempCard.AddComponent<FirstCardButtonFocus>();
				SaveData.SetString("FirstCardToHover", cardsSmall[i].name, false);
			}

			cardSelectables[i] = _tempCard.GetComponent<Selectable>();
		}

		// Grid indices: row 0 holds 0 to 4 and row 1 holds 5 to 9. Right, left, down and up links
		// are added only inside the grid.
		for (int i = 0; i < cardSelectables.Length; i++)
		{
			Navigation nav = cardSelectables[i].navigation;

			// enable right always, except for when you are at the right end of grid
			if (i != 4 && i != 9) {
				nav.selectOnRight = cardSelectables[i + 1];
			}

			// enable left always, except for when you are at the left end of grid
			if (i != 0 && i != 5) {
				nav.selectOnLeft = cardSelectables[i - 1];
			}

			// enable down always, except for when you are at the down end of grid
			if (i < 5)
            {
				nav.selectOnDown = cardSelectables[i + 5];
			}

			// enable up always, except for when you are at the up end of grid
			if (i > 4) {
				nav.selectOnUp = cardSelectables[i - 5];
			}

			cardSelectables[i].navigation = nav;
		}

		GameObject[] cardBigs = new GameObject[10];

		for (int i = 0; i < cardBigs.Length; i++) {
			// Big cards are not shuffled. Their names carry the index after the underscore, which
			// CardBigController parses as cardID.
			cardBigs[i] = Instantiate(cardsBig[i], bigCardMainPanel, false);
			cardBigs[i].name = "CardBig_" + i;
		}

		BigCardPanelController bigCardController = bigCardMainPanel.GetComponent<BigCardPanelController>();
		for (int i = 0; i < cardBigs.Length; i++) {
			// BigCardPanelController.cards must already hold at least 10 slots.
			bigCardController.cards[i] = cardBigs[i];
		}
	}

	private void RandomizeArray(GameObject[] array)
	{
		// Zero means no seed has been saved yet. A new seed from 1 to 998 is chosen and saved.
		int playerSeed = SaveData.GetInt("SeedNumber", 0);
		
		if (playerSeed == 0) {
			playerSeed = Random.Range(1, 999);
			SaveData.SetInt("SeedNumber", playerSeed, true);
		}

		// Knuth shuffle, seeded once; the global random state is put back afterwards
		Random.State globalState = Random.state;
		Random.InitState(playerSeed);
		for (var i = array.Length - 1; i > 0; i--){
			var r = Random.Range(0, i + 1);
			var tmp = array[i];
			array[i] = array[r];
			array[r] = tmp;
		}
		Random.state = globalState;
  }

}
