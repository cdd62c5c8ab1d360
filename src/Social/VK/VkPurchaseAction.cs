/*
 * Handles in-game purchases through the VK order box. After the first frame, it listens for
 * cmdReqBuyItem commands and re-adds that listener after each level load. It also registers
 * cancel, fail and success handlers with the JS events layer and marks the shop and purchase
 * states active. A purchase request is remembered, the order box is opened through evaluated
 * JavaScript, and the window shrinks until focus returns. Each order outcome answers the
 * remembered request with cmdRespBuyItem and sends shop messages.
 */
using System.Collections;
using ACCESS;
using ACCESS.Action;
using ACCESS.Attributes;
using ACCESS.Command;
using ACCESS.FSM;
using static ACCESS.FSM.FSM2VisualStudio;
using static ACCESS.Message.Manager;
using UnityEngine;
using VK.JSApi;

namespace Social.VK
{
    /// <summary>
    /// Класс, реализующий покупку голосов через социальную сеть Вконтакте
    /// </summary>
    [Group("SocialNet/Vk")]
    public class VkPurchaseAction : MonoBehaviour
    {
        /// <summary>
        /// Holds only the latest request, and every order callback answers this one. A second
        /// purchase started before the first outcome arrives replaces it.
        /// </summary>
        private Purchase.cmdReqBuyItem lastBuyItem;

        #region Unity

        #region Implementation of MonoBehaviour

        protected IEnumerator Start()
        {
            // Setup waits until the end of the first frame before subscribing and setting states.
            yield return new WaitForEndOfFrame();

            //subscribe на смену сцены
            SceneManager.AddOnLevelWasLoadListner(Sybscr);

            //first subscribe
            Sybscr();

            //init callbacks
            global::VK.JSApi.JSEvents.OnOrderCancelAdded(onOrderCancel);
            global::VK.JSApi.JSEvents.OnOrderFailAdded(onOrderFail);
            global::VK.JSApi.JSEvents.OnOrderSuccessAdded(onOrderSuccess);

            //SetState
            FSMCore.SetStateActive(FSMStates.ShopState_ShopWebAvailable_Yes, this);
            FSMCore.SetStateActive(PURCHASES.AVAILABLE, this);
        }

        private void Sybscr()
        {
            BaseCommand<Purchase.cmdReqBuyItem>.AddListener(this, PurchaseItemAction);
        }

        protected void OnDestroy()
        {
            //deInit callbacks
            global::VK.JSApi.JSEvents.OnOrderCancelAdded(onOrderCancel, true);
            global::VK.JSApi.JSEvents.OnOrderFailAdded(onOrderFail, true);
            global::VK.JSApi.JSEvents.OnOrderSuccessAdded(onOrderSuccess, true);
        }

        #endregion

        #endregion


        #region Actions

        private void PurchaseItemAction(Purchase.cmdReqBuyItem cmdReqBuyItem)
        {
            Debug.Log("Call VkPurcharaseRequest item Event");
            BuiItemCall(cmdReqBuyItem);
        }

        #endregion

        #region BuyItemCallback

        private void BuiItemCall(Purchase.cmdReqBuyItem cmdReqBuyItem)
        {
            lastBuyItem = cmdReqBuyItem;
            var func =
                "function order() {var params = {type: 'item',item: 'item_25newww'}; VK.callMethod('showOrderBox', params);} order();";

            // The placeholder item_25newww is replaced by the item id; for itemId 25 the script
            // calls showOrderBox with item '25'.
            func = func.Replace("item_25newww", cmdReqBuyItem.purcaseItem.itemId.ToString());

            Debug.Log(func);
            // Runs the script in the hosting page. The order's outcome arrives later through the
            // registered JS event handlers, not from this call.
            Application.ExternalEval(func);
            OnLostFocus();
        }

        private void OnLostFocus()
        {
            JSEvents.OnWindowFocus(OnReturnFocus);
            // Height 1 keeps the player window nearly collapsed while the order box has focus;
            // WaitReturnFocus later restores it to 820 by 735.
            JSApi.ResizeWindow(820, 1);
        }

        private void OnReturnFocus(string ansver)
        {
            // Drops its own focus subscription first, so it handles one focus return per purchase.
            JSEvents.OnWindowFocus(OnReturnFocus, true);
            StartCoroutine(WaitReturnFocus());
        }

        private IEnumerator WaitReturnFocus()
        {
            // The one-second delay runs before the window is restored to full size.
            yield return new WaitForSeconds(1);
            JSApi.ResizeWindow(820, 735);
        }

        private void onOrderCancel(string responce)
        {
            // Cancel and fail responses leave isSuccessful at its default and re-activate the
            // purchases-available state; the success handler does not touch FSM states.
            var resp = new Purchase.cmdRespBuyItem
            {
                requester = lastBuyItem.requester,
                purcaseItem = lastBuyItem.purcaseItem
            };
            resp.Call(this, resp);

            //set state
            FSMCore.SetStateActive(PURCHASES.AVAILABLE, this);

            this.MessageCall(ACCESS.Message.MessageNamesExtender.ConvertToString(ACCESS.Message.MessageName.Shop_Reset_CoinsState));
            Debug.Log("onOrderCancel: "+responce);
        }

        private void onOrderSuccess(string responce)
        {
            var resp = new Purchase.cmdRespBuyItem
            {
                requester = lastBuyItem.requester,
                isSuccessful = true,
                purcaseItem = lastBuyItem.purcaseItem
            };
            resp.Call(this, resp);

            Debug.Log("onOrderSuccess: "+responce);
            // Success sends three messages in this order: pay success, coins state reset, and
            // coins bar display.
            this.MessageCall(ACCESS.Message.MessageNamesExtender.ConvertToString(ACCESS.Message.MessageName.Purchases_PayGoldSuccess));
            this.MessageCall(ACCESS.Message.MessageNamesExtender.ConvertToString(ACCESS.Message.MessageName.Shop_Reset_CoinsState));
            this.MessageCall(ACCESS.Message.MessageNamesExtender.ConvertToString(ACCESS.Message.MessageName.Shop_ShowCoinsBar));
        }

        private void onOrderFail(string responce)
        {
            var resp = new Purchase.cmdRespBuyItem
            {
                requester = lastBuyItem.requester,
                purcaseItem = lastBuyItem.purcaseItem
            };
            resp.Call(this, resp);

            Debug.Log("onOrderFail: "+responce);
            //set state
            FSMCore.SetStateActive(PURCHASES.AVAILABLE, this);

            this.MessageCall(ACCESS.Message.MessageNamesExtender.ConvertToString(ACCESS.Message.MessageName.Shop_Reset_CoinsState));
        }

        #endregion
    }
}
