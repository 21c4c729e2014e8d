/*
 * Destroys its GameObject once ad-free mode is owned, either already at Start or when IAPManager
 * later raises UnlockedAdFreeMode.
 */
using UnityEngine;

public class RemoveAdButtonController : MonoBehaviour
{
	private void OnEnable()
	{
		IAPManager.UnlockedAdFreeMode += DisableButton;
	}

	private void OnDisable()
	{
		IAPManager.UnlockedAdFreeMode -= DisableButton;
	}

	private void Start()
	{
		if (IAPManager.hasAdFreeModeUnlocked) {
			DisableButton();
		}
	}

	private void DisableButton()
	{
		Destroy(gameObject);
	}
}
