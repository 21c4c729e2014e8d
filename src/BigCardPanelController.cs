using UnityEngine;

/// <summary>
/// Holds the ten big cards that CardInstantiater makes and shows the selected one alone.
/// </summary>
public class BigCardPanelController : MonoBehaviour
{
	public GameObject[] cards = new GameObject[10];

	public void ShowCard(int cardId)
	{
		for (int i = 0; i < cards.Length; i++) {
			cards[i].SetActive(i == cardId);
		}
	}
}
