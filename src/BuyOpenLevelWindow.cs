/*
 * Runs the unlock-purchase window through named messages. RequestBuyUnlock stores the campaign and
 * opens the window. Buy forwards that stored campaign as a BuyUnlock command and closes the
 * window. Restore asks the in-app store to restore transactions, then closes.
 */
using static Obvobex.AGUI.Message.Manager;
using UnityEngine;
using Pirates.Tool;
using Obvobex.AGUI.Message;

public class BuyOpenLevelWindow : MonoBehaviour {

	/// <summary>
	/// Set only by RequestBuyUnlock; Buy sends whatever campaign was last requested.
	/// </summary>
	TypeCampaign currCampaign;

	protected void Awake(){
		Manager.MessageRegister<TypeCampaign>(this,ShopCommand.RequestBuyUnlock.ToString(),RequestBuyUnlock);
		Manager.MessageRegister(this,Name.Shop_ApplayWindow_Buy.ToString(),OnClickToBuyHandler);
		Manager.MessageRegister(this,Name.Shop_ApplayWindow_Restore.ToString(),OnClickToRestoreHandler);
	}

	void RequestBuyUnlock(TypeCampaign typeCampaign){
		currCampaign = typeCampaign;
		Manager.MessageCall(this,Name.Shop_ApplayWindow_Open.ToString());
	}

	void OnClickToBuyHandler(){

		Manager.MessageCall(this,ShopCommand.BuyUnlock.ToString(),currCampaign);
		Manager.MessageCall(this,Name.Shop_ApplayWindow_Close.ToString());
	}
	void OnClickToRestoreHandler(){
		InAppBehaviour.Instance.RestoreTransactions ();
		Manager.MessageCall(this,Name.Shop_ApplayWindow_Close.ToString());
	}

}
