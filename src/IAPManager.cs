using UnityEngine;

/// <summary>
/// Ad-free purchase. The mode unlocks only when the store answers the purchase paid.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public const string adFreeProductId = "ad_free_mode";
    private const string adFreeModeSaveName = "HasUnlockedADFreeMode";

    public static event System.Action UnlockedAdFreeMode;

    public static bool hasAdFreeModeUnlocked { get { return SaveData.GetBool(adFreeModeSaveName, false); } }

    /// <summary>
    /// The remove-ad button's click.
    /// </summary>
    public void BuyAdFreeMode()
    {
        BillingStandIn.Buy(adFreeProductId, PurchaseAnswered);
    }

    private void PurchaseAnswered(bool paid)
    {
        if (!paid) return;

        SaveData.SetBool(adFreeModeSaveName, true, true);

        if (UnlockedAdFreeMode != null)
            UnlockedAdFreeMode();
    }
}
