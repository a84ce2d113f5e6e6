/*
 * Implements an in-app purchase handler that accepts only the SKUs in a fixed list, finishes every
 * purchase result it is handed, and supplies no Android public key.
 */
#region Using Directives


using UnityEngine;
using GoogleMobileAds.Api;

#endregion

public class GoogleMobileAdsDemoHandler : IInAppPurchaseHandler
{

    private readonly string[] validSkus = { "android.test.purchased" };

    public void OnInAppPurchaseFinished(IInAppPurchaseResult result)
    {
        result.FinishPurchase();
    }

    public bool IsValidPurchase(string sku)
    {
        foreach (string validSku in validSkus)
        {
            if (sku == validSku)
            {
                return true;
            }
        }
        return false;
    }

    public string AndroidPublicKey { get { return null; } }

}
