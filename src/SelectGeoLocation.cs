/*
 * Drives one campaign tile on the geo map. StartInit binds it to a campaign, finds its child
 * widgets and shows it locked or unlocked according to the geolocation achievement. The lock check
 * runs again after a purchase, an unlock achievement and a campaign click, and once more two
 * seconds after that click. Clicking an open tile sends two messages; clicking a locked one asks
 * the shop to unlock the campaign.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pirates.GUIComponent;
using Hashtable = System.Collections.Hashtable;
using Random = UnityEngine.Random;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Obvobex.AGUI;
using Pirates.Tool;
using Object = UnityEngine.Object;
using Pirates.Achievements;
using Pirates.Achievements.Extension;
using Pirates.Controll;
using Pirates.BtnHandlers;

[AddComponentMenu("NGUI/TORREDOR/Select GeoLocation")]
public class SelectGeoLocation : MonoBehaviour 
{
    public TypeCampaign typeCampaign;
    private BaseWidget buyButton;
    private BaseWidget lockWidget;
    private BaseWidget widgetPlane;
    private BaseWidget crossWidget;
    private BaseWidget colliderClick;

    private AccessTextScript starsLabel;
    private AccessTextScript scoreLabel;
    private BaseWidget textCountStars3;

    protected void Awake()
    {
        // These handlers are registered in Awake, but the labels and widgets they touch exist only
        // after StartInit has run FindWidgets.
        Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.Shop_PurchaseSuccessful), () =>
        {
            StartCoroutine(CheckGeoState());
        });

        Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.BackToGeo), UpdateGeoInfo);
        Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Name.Click_Campaign_GEO), UpdateGeoInfo);
    }

    private void UpdateGeoInfo()
    {
        starsLabel.SetText(LevelScoreManager.GetCountStarInCompany(typeCampaign).ToString());
        scoreLabel.SetText(LevelScoreManager.GetCountScoreInCompany(typeCampaign).ToString());
    }

    private aLevelMemory LevelScoreManager
    {
        get { return GameToolsFactory.Instanse.LevelScoreManager; }
    }

    private bool IsOpenLocation
    {
        // Asks the GeolocationAchievementNm component on the achievement manager whether this
        // tile's campaign is open, and evaluates this fresh on every read.
        get { return AchievementManagerNm.GetInstanse().GetComponent<GeolocationAchievementNm>().IsOpenLocation(typeCampaign); }
    }

    public void StartInit(TypeCampaign initTypeCampaign)
    {
        // Set first because CheckGeoState reads it through IsOpenLocation.
        typeCampaign = initTypeCampaign;

        FindWidgets();

        StartCoroutine(CheckGeoState());

        // Click_Campaign_GEO gets two handlers: an immediate re-check here and a second one two
        // seconds later through WaitMove.
        Manager.MessageRegister(this, Name.Click_Campaign_GEO.ConvertToString(), () => { StartCoroutine(CheckGeoState()); });
        Manager.MessageRegister(this, Name.Achievement_OpenLocation.ConvertToString(), () => { StartCoroutine(CheckGeoState()); });

        Manager.MessageRegister(this, Name.Click_Campaign_GEO.ConvertToString(), () => { StartCoroutine(WaitMove()); });
    }

    public void OnClickLocationHandler(Name beforeMessage, Name typeClickEvent)
    {
        // beforeMessage is sent before typeClickEvent.
        if (IsOpenLocation)
        {
            Manager.MessageCall(this, beforeMessage.ConvertToString());
            Manager.MessageCall(this, typeClickEvent.ConvertToString());
        }
        else//buy
        {
            Manager.MessageCall<TypeCampaign>(this, ShopCommand.BuyUnlock.ToString(), typeCampaign);
        }
    }

    private void FindWidgets()
    {
        buyButton = new MechWidget(gameObject, "Button_Buy");
        lockWidget = new MechWidget(gameObject, "Lock");
        crossWidget = new MechWidget(gameObject, "X_Red_Small");
        widgetPlane = new ShaderWidget(gameObject);
        colliderClick = new ColliderWidget(gameObject);

        // TextScore_1 holds the score and TextScore_2 the stars; TextScore_3 is only shown or
        // hidden, never written.
        scoreLabel = gameObject.transform.FindChild("TextScore_1").gameObject.GetComponent<AccessTextScript>();
        starsLabel = gameObject.transform.FindChild("TextScore_2").gameObject.GetComponent<AccessTextScript>();

        textCountStars3 = new MechWidget(gameObject, "TextScore_3");
    }

    private IEnumerator CheckGeoState()
    {
        // Defers the check to the end of the current frame, so a state change made later in the
        // same frame is still seen.
        yield return new WaitForEndOfFrame();

        if (IsOpenLocation)
        {
            UnlockLocation();
        }
        else
        {
            LockLocation();
        }
    }

    private void LockLocation()
    {
        // Locked: the buy button and lock show, and the plane, cross, click collider and all three
        // score texts are hidden.
        buyButton.Show();
        lockWidget.Show();
        widgetPlane.Hide();
        crossWidget.Hide();
        colliderClick.Hide();

        starsLabel.gameObject.renderer.enabled = false;
        scoreLabel.gameObject.renderer.enabled = false;
        textCountStars3.Hide();
    }

    private void UnlockLocation()
    {
        // Exact inverse of LockLocation.
        colliderClick.Show();
        crossWidget.Show();
        widgetPlane.Show();

        starsLabel.gameObject.renderer.enabled = true;
        scoreLabel.gameObject.renderer.enabled = true;
        textCountStars3.Show();

        buyButton.Hide();
        lockWidget.Hide();
    }

    private IEnumerator WaitMove()
    {
        yield return new WaitForSeconds(2.0f);
        StartCoroutine(CheckGeoState());
    }
}
