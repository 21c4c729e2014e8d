/*
 * Handles one big card in the card shop: it shows the back or front face from a saved acquired
 * flag and sells the card for a fixed 1500 gold. The card id is the second underscore-separated
 * part of the GameObject name, so CardBig_3 has id 3. AcquireCard only proceeds in the CardBuying
 * menu state. When gold is short, it raises OnCallWarningPanel and moves the menu to
 * CardBuyingWarning. Otherwise it deducts the gold, saves the acquired flag, the card's named perk
 * flag and an incremented card count, flips the faces and raises OnAcquiredCard.
 */
using System;
using UnityEngine;

public class CardBigController : MonoBehaviour
{
	/// <summary>
	/// Raised with the card id after a purchase is saved; CardSmallController and
	/// CardsButtonNotificationController subscribe to it.
	/// </summary>
	public static event Action<int> OnAcquiredCard;
	public static event Action OnCallWarningPanel;
	public CanvasGroup cardBackFaceG;
	public CanvasGroup cardFrontFaceG;

	const int cardPrice = 1500;
	public int cardID { get; private set; }


	private void Start()
	{
		// The name needs an underscore followed by an integer, because a missing part or a
		// non-number makes this line throw.
		cardID = int.Parse(SplittedLevelName(gameObject.name)[1]);

		for (int i = 0; i < 12; i++) {
			if (SaveData.GetBool("Card_" + cardID + "_Acquired", false)) {
				SetCanvasGroupProperties(cardBackFaceG, false);
				SetCanvasGroupProperties(cardFrontFaceG, true);
			} else {
				SetCanvasGroupProperties(cardBackFaceG, true);
				SetCanvasGroupProperties(cardFrontFaceG, false);
			}
		}
	}

	private string[] SplittedLevelName(string levelName)
	{
		char[] separator = {'_'}; 
		return levelName.Split(separator);
	}

	private string CardName(int currentCardId)
	{
		string currentCardName = string.Empty;

		switch (currentCardId) {

			case 0:
				currentCardName = "ExtraMana";
			break;
			case 1:
				currentCardName = "IncreaseLifeDropRate";
			break;
			case 2:
				currentCardName = "InvincibilityDurationIncreased";
			break;
			case 3:
				currentCardName = "HintForHiddenPlaces";
			break;
			case 4:
				currentCardName = "IncreaseGoldDropRate";
			break;
			case 5:
				currentCardName = "ExtraTimeOnChallengeLevels";
			break;
			case 6:
				currentCardName = "LifeDropChanceFromChests";
			break;
			case 7:
				currentCardName = "AidFromAlliance";
			break;
			case 8:
				currentCardName = "ExtraOneTimeLife";
			break;
			case 9:
				currentCardName = "FullManaOnStartup";
			break;
		}
		return currentCardName;
	}

	/// <summary>
	/// Hiding sets alpha to 0 and turns off raycast blocking, so the face stays active but can't be
	/// seen or clicked.
	/// </summary>
	private void SetCanvasGroupProperties(CanvasGroup canvasGroup, bool isActive)
	{
		canvasGroup.alpha = isActive ? 1f : 0f;
		canvasGroup.blocksRaycasts = isActive;
	}

	public void AcquireCard()
	{
		// An owned card returns early; the check reads the perk flag named by CardName, not
		// Card_<id>_Acquired.
		if (SaveData.GetBool(CardName(cardID), false)) {
			return;
		}
		
		if (UnitySingleton<GuiManagerMainMenu>.Instance.menuState == GuiManagerMainMenu.MenuState.CardBuying) {

			int cardCost = cardPrice;
			int currentGoldCount = SaveData.GetInt("SavedGoldCount", 0);

			// For example, 1200 saved gold is below 1500, so the warning path runs and nothing is
			// deducted.
			if (currentGoldCount < cardCost) {
				if (OnCallWarningPanel != null) {
					OnCallWarningPanel();
				}
				UnitySingleton<GuiManagerMainMenu>.Instance.menuState = GuiManagerMainMenu.MenuState.CardBuyingWarning;
				return;
			}

			if (UnitySingleton<MainMenuManager>.Instance.sfxBuyCard != null) {
				UnitySingleton<AudioManager>.Instance.PlayOneShot(UnitySingleton<MainMenuManager>.Instance.sfxBuyCard, 1f);
			}

			currentGoldCount -= cardCost;
			SaveData.SetInt("SavedGoldCount", currentGoldCount, false);
			SaveData.SetBool("Card_" + cardID + "_Acquired", true, false);
			SetCanvasGroupProperties(cardBackFaceG, false);
			SetCanvasGroupProperties(cardFrontFaceG, true);

			// sfxCardSpesific is indexed by card id, so it needs an entry for every id that can be
			// bought.
			if (UnitySingleton<MainMenuManager>.Instance.sfxCardSpesific[cardID] != null) {
				UnitySingleton<AudioManager>.Instance.PlayOneShot(UnitySingleton<MainMenuManager>.Instance.sfxCardSpesific[cardID], 1f);
			}

			string cardName = CardName(cardID);
			SaveData.SetBool(cardName, true, false);
			int currentCardCount = SaveData.GetInt("CurrentCardCount", 0);
			// CardsButtonNotificationController reads this count and stops flagging the shop once
			// it reaches 10.
			SaveData.SetInt("CurrentCardCount", currentCardCount + 1, false);
			SaveData.Save();

			if (OnAcquiredCard != null) {
				OnAcquiredCard(cardID);
			}
		}
	}
}
