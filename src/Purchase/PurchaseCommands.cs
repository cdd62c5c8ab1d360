/*
 * Defines the request and response commands for buying an item; each command class is its own
 * message key through BaseCommand, and both carry a serializable record of item id and
 * description.
 */
using System;
using UnityEngine;
using ACCESS.Command;

namespace Purchase
{
    [Serializable]
    public class BasePurcaseItem
    {
        public int itemId;
        public string itemDescription;
        public BasePurcaseItem(){}
        public BasePurcaseItem(int itemId, string itemDescription)
        {
            this.itemId = itemId;
            this.itemDescription = itemDescription;
        }
    }

    public class cmdReqBuyItem : BaseCommand<cmdReqBuyItem>
    {
        public BasePurcaseItem purcaseItem;
    }

    public class cmdRespBuyItem : BaseCommand<cmdRespBuyItem>
    {
        public BasePurcaseItem purcaseItem;
        /// <summary>
        /// Defaults to false until a responder sets it.
        /// </summary>
        public bool isSuccessful;
    }
}
