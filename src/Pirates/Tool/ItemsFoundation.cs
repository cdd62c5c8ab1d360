/*
 * Shows a shop item's icon and collider only while the player's coins cover its price and the item
 * has not been used. The check runs once in Start with the coin manager's count and again on every
 * coin-update message. UseItem marks the item used and sends the buy-and-use message. SelectItem
 * adds nothing to SelectItemNm.
 */
using UnityEngine;
using System.Collections;
using Obvobex.AGUI.Message;
using Pirates.Tool;
using System.Collections.Generic;

namespace Pirates.Tool
{
    public class SelectItemNm : MonoBehaviour
    {
        public TypeItem typeItem;
        public Item item;
        public MeshRenderer icon;
        private bool isUse;

        private void Awake()
        {
            Manager.MessageRegister<CoinInfo>(this, CoinsCommand.UpdateCountCoins.ToString(), UpdateBuyState);
        }

        private void Start()
        {
            item = SceneResourseNm.Instanse.SceneController.GetItemInfo(typeItem);
            CoinInfo coinInfo = new CoinInfo(GameToolsFactory.GetCoinManager().GetCountCoins());
            UpdateBuyState(coinInfo);
        }

        private void UpdateBuyState(CoinInfo info)
        {
            // For example, with a price of 50, 40 coins hide the icon and 60 coins show it, unless
            // UseItem has already run.
            SetVisibleIcon(info.count >= item.price && !isUse);
        }

        private void SetVisibleIcon(bool visible)
        {
            icon.enabled = visible;
            gameObject.GetComponent<BoxCollider>().enabled = visible;

            if (gameObject.activeInHierarchy && gameObject.activeSelf)
            {
                // Coroutines need an active object, so the icon state is re-applied after 0.1
                // seconds only then.
                StartCoroutine(wait(visible));
            }
        }

        private IEnumerator wait(bool renderValue)
        {
            yield return new WaitForSeconds(0.1f);
            icon.enabled = renderValue;
        }

        public void UseItem()
        {
            isUse = true;
            Manager.MessageCall<Item>(this, ShopCommand.BuyAndUseItem.ToString(), item);
        }
    }
}

public class SelectItem : Pirates.Tool.SelectItemNm
{
}
