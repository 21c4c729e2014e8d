/*
 * Shows one small card in the grid and opens its big view on click. Its id is the second
 * underscore-separated part of the GameObject name. Start hides every front-face image, then
 * reveals them and hides the back if Card_<id>_Acquired is saved. The card listens for
 * OnAcquiredCard and flips to its front when the bought id matches. A click passes the id to
 * GuiManagerMainMenu.CallSelectedCard.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CardSmallController : MonoBehaviour
{
	private Button _button;
	private int _cardID;
	public Image cardBackface;
	public Image[] cardFrontFace;

	private Button button
	{
		get {
			if (_button == null) {
				_button = GetComponent<Button>();
			}
			return _button;
		}
	}

	private void OnEnable()
	{
		CardBigController.OnAcquiredCard += CardAcquired;
		button.onClick.AddListener(CardButtonClicked);
	}

	private void OnDisable()
	{
		CardBigController.OnAcquiredCard -= CardAcquired;
		button.onClick.RemoveListener(CardButtonClicked);
	}

	private void Start()
	{
		// This parsing matches CardBigController, so the ids compared in CardAcquired only line up
		// if both names carry the same number after the first underscore.
		_cardID = int.Parse(SplittedLevelName(gameObject.name)[1]);

		for (int i = 0; i < cardFrontFace.Length; i++) {
			cardFrontFace[i].enabled = false;
		}

		bool cardAcquired = SaveData.GetBool("Card_" + _cardID + "_Acquired", false);
		if (cardAcquired)
        {
			EnableCardFrontFace();
		}
	}

	private string[] SplittedLevelName(string levelName)
	{
		char[] separator = {'_'}; 
		return levelName.Split(separator);
	}

	private void EnableCardFrontFace()
	{
		cardBackface.enabled = false;
		for (int i = 0; i < cardFrontFace.Length; i++)
        {
			cardFrontFace[i].enabled = true;
		}
	}

	private void CardButtonClicked()
	{
		UnitySingleton<GuiManagerMainMenu>.Instance.CallSelectedCard(_cardID);
	}

	private void CardAcquired(int cardID)
	{
		if (cardID == _cardID) {
			EnableCardFrontFace();
		}
	}
}
