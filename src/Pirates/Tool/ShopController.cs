/*
 * The shop: answers the coin and shop messages through the coin manager. A campaign of the
 * catalogue is bought in the store, a geo location and an item with coins. It listens again after
 * every load, because SceneManager clears the bus.
 */
using Obvobex.AGUI.Message;

namespace Pirates.Tool
{
    /// <summary>
    /// Handles reward coins and shop purchases: campaigns in the campaign list are forwarded as
    /// BuyCampaign, while other campaigns and items are paid for in coins and followed by a success
    /// or not-enough-coins message.
    /// </summary>
    public class ShopController
    {
        public ShopController()
        {
            // The load listener is added at most once for the same delegate, and the direct call
            // covers the scene that is already loaded.
            SceneManager.AddOnLevelWasLoadListner(SubscribeOnMessages);
            SubscribeOnMessages();
        }

        void SubscribeOnMessages()
        {
            Manager.MessageRegister<CoinInfo>(this, CoinsCommand.RewardCoins.ToString(), RewardCoins);
            Manager.MessageRegister<TypeCampaign>(this, ShopCommand.BuyUnlock.ToString(), BuyUnlock);
            Manager.MessageRegister<Item>(this, ShopCommand.BuyAndUseItem.ToString(), BuyAndUseItem);
            Manager.MessageRegister(this, ShopCommand.BuyAllGeolocation.ToString(), BuyAllGeolocation);
        }

        void RewardCoins(CoinInfo info)
        {
            GameToolsFactory.GetCoinManager().AddCoins(info.count);
        }

        void BuyUnlock(TypeCampaign typeCampaign)
        {
            // Campaigns in the campaign list are not charged here; the BuyCampaign message hands
            // them on and the method returns.
            if (GameLevelsManager.GetCompaignList().Exists(c => c.typeCampaign == typeCampaign))
            {
                Manager.MessageCall(this, ShopCommand.BuyCampaign.ToString(), typeCampaign);
                return;
            }
            // The price is cast to int before charging, and nothing is opened when payment fails.
            if (!Pay((int)GameLevelsManager.GetSceneController().GetItemInfo(typeCampaign).price))
                return;
            Manager.MessageCall(this, ShopCommand.OpenGeolocation.ToString(), typeCampaign);
            Manager.MessageCall(this, Name.Shop_PurchaseSuccessful.ConvertToString());
        }

        void BuyAndUseItem(Item item)
        {
            if (!Pay(item.price))
                return;
            Manager.MessageCall(this, item.commandExecute.ConvertToString());
            Manager.MessageCall(this, Name.Shop_PurchaseSuccessful.ConvertToString());
        }

        void BuyAllGeolocation()
        {
            foreach (TypeCampaign typeCampaign in GameLevelsManager.GetAllGeolocation())
                Manager.MessageCall(this, ShopCommand.OpenGeolocation.ToString(), typeCampaign);
        }

        /// <summary>
        /// CostCoins decides whether the coins suffice; on failure the shortage message is sent
        /// here, and callers stop before sending their own messages.
        /// </summary>
        bool Pay(int price)
        {
            if (GameToolsFactory.GetCoinManager().CostCoins(price))
                return true;
            Manager.MessageCall(this, Name.Shop_NotEnoughCoins.ConvertToString());
            return false;
        }
    }
}
