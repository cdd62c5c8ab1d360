/*
 * Drives in-app purchases through AndroidBilling: setup runs in Start, messages from the shop UI
 * start purchases, and the On...Finished callbacks handle the results. A successful coin purchase
 * (a SKU starting with coins_id followed by a count) adds coins and is consumed. Other successful
 * purchases unlock a campaign or all geolocations. Restoring queries the owned inventory and
 * reapplies those unlocks, posting a restore message for each. Most UI notifications go through
 * SendMessageAsDelay coroutines, which wait for the end of the frame before calling
 * Manager.MessageCall.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Obvobex.AGUI.Message;
using Pirates.Tool;
using Obvobex.AGUI.FSM;

public class InAppBehaviour : MonoBehaviour
{
    /// <summary>
    /// Passed unchanged with every purchase request.
    /// </summary>
    const int requestCode = 10001;

    /// <summary>
    /// Prefix of every coin SKU; OnPurchaseFinished parses the text after it as the coin count.
    /// </summary>
    const string coins_id = "com.zalrizo.potshotpirates.coins";
    const string first_start_flag = "inapp_purchases_firststart";
    
    AndroidBilling billing;
    
    public static InAppBehaviour Instance { get; private set; }

    bool userBuyCoins = false;

    /// <summary>
    /// Indices 0 to 2 are the campaign SKUs bought by MessageBuyCompaignByUser, in the order
    /// TypeCampaign First, Second, Third.
    /// </summary>
    string[] productsNames = new string[]
    {
        "com.zalrizo.potshotpirates.alllevelsfirst",
        "com.zalrizo.potshotpirates.alllevelssecond",
        "com.zalrizo.potshotpirates.alllevelsthird",
        "com.zalrizo.potshotpirates.allgeolocations",
		
		"com.zalrizo.potshotpirates.coins200",
        "com.zalrizo.potshotpirates.coins500",
        "com.zalrizo.potshotpirates.coins2000",
        "com.zalrizo.potshotpirates.coins5000",
    };

    public GameObject FacebookManagerPrefab;

    // Use this for initialization
    IEnumerator Start()
    {
        // The billing object is given this GameObject's name; once setup ends,
        // OnBillingSetupFinished checks store availability.
        billing = new AndroidBilling(gameObject.name);
        billing.StartSetup();

        yield return new WaitForEndOfFrame();
        this.MakeMeDontDestroy(gameObject, false);
    }

    void OnApplicationQuit()
    {
        billing.Dispose();
        billing = null;
    }

    void purchaseProduct(string sku)
    {
        billing.StartPurchase( sku, requestCode, string.Empty );
    }

    void CheckAvailableStore()
    {
        // Sets the shop's web-available state to yes or no from the setup result; on success it
        // also marks purchases AVAILABLE.
        if (billing.IsBillingSetupSuccess())
        {
            FSMCore.SetStateOn(FSMStates.ShopState_ShopWebAvailable_Yes, this);
            FSMCore.SetStateOn(FSM2VisualStudio.PURCHASES.AVAILABLE, this);
        }
        else
        {
            FSMCore.SetStateOn(FSMStates.ShopState_ShopWebAvailable_No, this);
        }
    }
	
	public void RestoreTransactions()
	{
		// With no network reachability the restore fails at once with Store_Restore_Fail, and no
		// inventory query is made.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Manager.MessageCall(this, Name.Store_Restore_Fail.ConvertToString());
			return;
		}
		
		// The result is handled in OnQueryInventoryFinished.
		billing.StartQueryInventory();
	}
	
	#region Callbacks
    //This method is bind to the gameobject
    void OnBillingSetupFinished(string message)
    {
        CheckAvailableStore();
    }

    void OnPurchaseFinished(String message)
    {
        if (billing.IsPurchaseSuccess())
        {
            var purchSuccess = billing.GetPurchaseSKU();
            // PURCHASES.AVAILABLE is set after both success and failure.
            FSMCore.SetStateOn(FSM2VisualStudio.PURCHASES.AVAILABLE, this);

            //Coins
            if (purchSuccess.Contains(coins_id))
            {
                int count;
                // Example: a SKU ending in coins500 leaves "500" after the prefix, so count is
                // 500. A non-numeric or non-positive suffix, such as the bare coins_id, adds
                // nothing, sends no messages and is not consumed.
                if (int.TryParse(purchSuccess.Substring(coins_id.Length), out count) && count > 0)
                {
                    GameToolsFactory.GetCoinManager().AddCoins(count);
                    StartCoroutine(SendMessageAsDelay(Name.Purchases_PayGoldSuccess));
                    StartCoroutine(SendMessageAsDelay(Name.Shop_Reset_CoinsState));

                    // RefrechGold carries the purchased count as its parameter.
                    StartCoroutine(SendMessageAsDelay(ShopCommand.RefrechGold.ToString(), count));
                    StartCoroutine(SendMessageAsDelay( Name.Shop_ShowCoinsBar));

                    // Only coin purchases are consumed; campaign and geolocation unlocks are not.
                    billing.StartConsumeLastPurchase();
                }
                userBuyCoins = false;                
            }

            // Coin SKUs match no case here, and unknown SKUs fall through with no effect.
            switch (purchSuccess)
            {
                case "com.zalrizo.potshotpirates.alllevelsfirst":
                    {
                        GameToolsFactory.Instanse.LevelScoreManager.OpenTypeCampaignLevels(TypeCampaign.First);
                        break;
                    }

                case "com.zalrizo.potshotpirates.alllevelssecond":
                    {
                        GameToolsFactory.Instanse.LevelScoreManager.OpenTypeCampaignLevels(TypeCampaign.Second);
                        break;
                    }

                case "com.zalrizo.potshotpirates.alllevelsthird":
                    {
                        GameToolsFactory.Instanse.LevelScoreManager.OpenTypeCampaignLevels(TypeCampaign.Third);
                        break;
                    }
                case "com.zalrizo.potshotpirates.allgeolocations":
                    {
                        StartCoroutine(SendMessageAsDelay(ShopCommand.BuyAllGeolocation));
                        break;
                    }
            }
        }
        else
        {
            FSMCore.SetStateOn(FSM2VisualStudio.PURCHASES.AVAILABLE, this);
            StartCoroutine(SendMessageAsDelay(Name.Shop_Reset_CoinsState));
            userBuyCoins = false;
        }
    }

    void OnQueryInventoryFinished(String message)
    {
        var prchs = billing.GetQueryInventoryPurchases();
        // A null or empty inventory posts Store_Restore_Empty and stops.
        if (prchs == null || prchs.Length == 0)
        {
            StartCoroutine(SendMessageAsDelay(Name.Store_Restore_Empty));
            return;
        }

        // Each owned unlock SKU is reapplied and reported with its own restore message; coin and
        // unknown SKUs are skipped.
        for (int i = 0; i < prchs.Length; ++i)
        {
            var purchSuccess = prchs[i];
            switch (purchSuccess)
            {
                case "com.zalrizo.potshotpirates.alllevelsfirst":
                    {
						GameToolsFactory.Instanse.LevelScoreManager.OpenTypeCampaignLevels(TypeCampaign.First);
						StartCoroutine(SendMessageAsDelay(Name.Store_Restore_Campaign1));
                        break;
                    }

                case "com.zalrizo.potshotpirates.alllevelssecond":
                    {
                        GameToolsFactory.Instanse.LevelScoreManager.OpenTypeCampaignLevels(TypeCampaign.Second);
						StartCoroutine(SendMessageAsDelay(Name.Store_Restore_Campaign2));
                        break;
                    }

                case "com.zalrizo.potshotpirates.alllevelsthird":
                    {
                        GameToolsFactory.Instanse.LevelScoreManager.OpenTypeCampaignLevels(TypeCampaign.Third);
						StartCoroutine(SendMessageAsDelay(Name.Store_Restore_Campaign3));
                        break;
                    }
                case "com.zalrizo.potshotpirates.allgeolocations":
                    {
                        StartCoroutine(SendMessageAsDelay(ShopCommand.BuyAllGeolocation));
						StartCoroutine(SendMessageAsDelay(Name.Store_Restore_Geo));
                        break;
                    }
            }
        }
    }

    void OnConsumeFinished(String message)
    {
    }
	#endregion
	
    #region System Functions
    public void Awake()
    {
        Instance = this;

        // The same subscriptions are repeated after every level load through
        // OnLevelWasLoadedEvent.
        SceneManager.AddOnLevelWasLoadListner(OnLevelWasLoadedEvent);
        SubscribeOnMessages();
    }

    private void OnLevelWasLoadedEvent()
    {
        SubscribeOnMessages();
    }

    /// <summary>
    /// The shop button checks store availability, the geolocation message buys the all-geolocations
    /// SKU, and BuyCampaign with a TypeCampaign buys that campaign.
    /// </summary>
    private void SubscribeOnMessages()
    {
        Manager.MessageRegister(this, Name.Click_ShopButton.ConvertToString(), CheckAvailableStore);

		Manager.MessageRegister(this, Name.Store_BuyAll_Geolocation.ConvertToString(), () => {
			purchaseProduct("com.zalrizo.potshotpirates.allgeolocations");
        });

        Manager.MessageRegister<TypeCampaign>(this, ShopCommand.BuyCampaign.ToString(),
            MessageBuyCompaignByUser);
    }

    void MessageBuyCompaignByUser(TypeCampaign type)
    {
        // Values other than First, Second and Third start no purchase.
        switch (type)
        {
            case TypeCampaign.First:
                {
					purchaseProduct(productsNames[0]);
                    break;
                }
            case TypeCampaign.Second:
                {
					purchaseProduct(productsNames[1]);
                    break;
                }
            case TypeCampaign.Third:
                {
					purchaseProduct(productsNames[2]);
                    break;
                }
        }
    }

    /// <summary>
    /// Each overload waits for the end of the current frame before sending. The ShopCommand form
    /// names the message with ToString, and the Name form uses ConvertToString.
    /// </summary>
    IEnumerator SendMessageAsDelay(ShopCommand msg)
    {
        yield return new WaitForEndOfFrame();
        Manager.MessageCall(this, msg.ToString());
    }

    IEnumerator SendMessageAsDelay(Name msg)
    {
        yield return new WaitForEndOfFrame();
        Manager.MessageCall(this, msg.ConvertToString());
    }

    /// <summary>
    /// Sends a raw message name with one parameter, used for the RefrechGold coin count.
    /// </summary>
    IEnumerator SendMessageAsDelay<T>(string msg, T param)
    {
        yield return new WaitForEndOfFrame();
        Manager.MessageCall(this, msg, param);
    }

    #endregion
}
