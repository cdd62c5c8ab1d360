// Stand-in for the Google Play billing bridge (AndroidBilling), not its code. It answers by
// SendMessage to the object named at construction, as the Java side does, and it answers unpaid:
// setup succeeds, every purchase fails, the inventory is empty. Only a test may set `paid`.
using System.Collections.Generic;
using System.Linq;

public class AndroidBilling
{
    /// False: the store takes no payment. Only a test sets it true (then purchases go through and
    /// stay in the inventory until consumed).
    public static bool paid;

    /// What the account owns (only ever filled while `paid`).
    static readonly List<string> owned = new List<string>();

    readonly string callbackObject;
    bool setupSuccess, purchaseSuccess;
    string purchaseSku;

    public AndroidBilling(string callbackGameObjectName) { callbackObject = callbackGameObjectName; }

    public void StartSetup()
    {
        setupSuccess = true;
        UnityMessages.Send(callbackObject, "OnBillingSetupFinished", "Setup successful.");
    }

    public bool IsBillingSetupSuccess() { return setupSuccess; }

    public void StartPurchase(string sku, int requestCode, string payload)
    {
        purchaseSku = sku;
        purchaseSuccess = setupSuccess && paid;
        if (purchaseSuccess) owned.Add(sku);
        UnityMessages.Send(callbackObject, "OnPurchaseFinished", purchaseSuccess ? "Purchase successful." : "Purchase failed.");
    }

    public bool IsPurchaseSuccess() { return purchaseSuccess; }

    public string GetPurchaseSKU() { return purchaseSku; }

    public void StartConsumeLastPurchase()
    {
        if (purchaseSuccess) owned.Remove(purchaseSku);
        UnityMessages.Send(callbackObject, "OnConsumeFinished", "Consumed " + purchaseSku);
    }

    public void StartQueryInventory()
    {
        UnityMessages.Send(callbackObject, "OnQueryInventoryFinished", "Inventory: " + owned.Count);
    }

    public string[] GetQueryInventoryPurchases() { return owned.Distinct().ToArray(); }

    public void Dispose() { setupSuccess = false; }

    /// Forgets the account's purchases and goes back to unpaid (for a test).
    public static void Clear()
    {
        paid = false;
        owned.Clear();
    }
}
