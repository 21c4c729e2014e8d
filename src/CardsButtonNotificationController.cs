/*
 * Blinks the card-shop notification icon while the player has at least 1500 saved gold and owns
 * fewer than all 10 cards; otherwise it hides the icon. The check runs on Awake, whenever the
 * opening screen is called and after each purchase. Blinking stops when the options, card or
 * game-type screens open.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CardsButtonNotificationController : MonoBehaviour
{
 const int _totalCardCount = 10;
 int _currentGold;
 bool _doAnimate;
 Image _image;

 /// <summary>
 /// The waits are cached and reused: the icon is hidden for 0.15 s, then shown for 0.35 s, for a
 /// 0.5 s cycle.
 /// </summary>
 WaitForSeconds _disableView = new WaitForSeconds(0.15f);
 WaitForSeconds _enableView = new WaitForSeconds(0.35f);

 void Awake()
 {
  _image = GetComponent<Image>();
  CheckNotificationState();
 }

 void OnEnable()
 {
  GuiManagerMainMenu.OnCallOptions += DisableFlashAnimation;
  GuiManagerMainMenu.OnCallCardSelection += DisableFlashAnimation;
  GuiManagerMainMenu.OnCallGameTypeSelection += DisableFlashAnimation;

  GuiManagerMainMenu.OnCallOpening += EnableFlashAnimation;

  CardBigController.OnAcquiredCard += CardAcquired;
 }

 void OnDisable()
 {
  GuiManagerMainMenu.OnCallOptions -= DisableFlashAnimation;
  GuiManagerMainMenu.OnCallCardSelection -= DisableFlashAnimation;
  GuiManagerMainMenu.OnCallGameTypeSelection -= DisableFlashAnimation;

  GuiManagerMainMenu.OnCallOpening -= EnableFlashAnimation;

  CardBigController.OnAcquiredCard -= CardAcquired;
 }

 IEnumerator FlashNotificationIcon()
 {
  while(_doAnimate) {

   _image.enabled = false;
   yield return _disableView;
   _image.enabled = true;
   yield return _enableView;
  }
 }

 void CheckNotificationState()
 {
  _currentGold = SaveData.GetInt("SavedGoldCount", 0);
  // For example, 1600 gold with 9 cards owned blinks; 1600 gold with 10 cards, or 1499 gold with
  // any count, hides the icon.
  if (_currentGold >= 1500 && SaveData.GetInt("CurrentCardCount", 0) < _totalCardCount) {
   _doAnimate = true;
   // Stops any running blink before starting a new one, so repeated checks never run two loops at
   // once.
   StopAllCoroutines();
   StartCoroutine(FlashNotificationIcon());
  } else {
   _image.enabled = false;
  }
 }

 void DisableFlashAnimation()
 {
  _doAnimate = false;
  StopAllCoroutines();
 }

 void EnableFlashAnimation()
 {
  CheckNotificationState();
 }

 void CardAcquired(int cardID)
 {
  CheckNotificationState();
 }
}
