using static Obvobex.AGUI.Message.Manager;
using UnityEngine;
using Pirates.Tool;
using Obvobex.AGUI.Message;

public class BuyOpenLevelWindow : MonoBehaviour {

	TypeCampaign currCampaign;

	protected void Awake(){
		MessageRegister<TypeCampaign>(this,ShopCommand.RequestBuyUnlock.ToString(),RequestBuyUnlock);
		MessageRegister(this,Name.Shop_ApplayWindow_Buy.ToString(),OnClickToBuyHandler);
		MessageRegister(this,Name.Shop_ApplayWindow_Restore.ToString(),OnClickToRestoreHandler);
	}

	void RequestBuyUnlock(TypeCampaign typeCampaign){
		currCampaign = typeCampaign;
		MessageCall(this,Name.Shop_ApplayWindow_Open.ToString());
	}

	void OnClickToBuyHandler(){

		MessageCall(this,ShopCommand.BuyUnlock.ToString(),currCampaign);
		MessageCall(this,Name.Shop_ApplayWindow_Close.ToString());
	}
	void OnClickToRestoreHandler(){
		InAppBehaviour.Instance.RestoreTransactions ();
		MessageCall(this,Name.Shop_ApplayWindow_Close.ToString());
	}

}
