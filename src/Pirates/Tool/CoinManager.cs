/*
 * Stores the player's coin balance in PlayerPrefs behind an abstract coin API. Each add or spend
 * goes through CoinInfo's capped count, is broadcast as an UpdateCountCoins message carrying the
 * CoinInfo object, and is then saved. On first run the constructor loads the stored balance and
 * adds the configured starting coins.
 */
using ACCESS.Message.Events;
using UnityEngine;
using Obvobex.AGUI.Message;
namespace Pirates.Tool
{
    public  class CoinInfo
    {
        int _count;

        public CoinInfo() { }
        public CoinInfo(int count)
        {
            this.count = count;
        }

        /// <summary>
        /// Values above 10200 are stored and read as 0, not clamped; for example, 10000 plus 300
        /// gives 10300, which becomes 0. Negative values pass through unchanged.
        /// </summary>
        public int count 
        {
            get
            {
                return this._count <= 10200 ? this._count : 0;
            }
            set
            {
                if (value > 10200) { this._count = 0; }
                else { this._count = value; }
            }
        }
    }

    public  abstract class CoinManager
    {
        public abstract int GetCountCoins();

        public abstract bool CostCoins(int count);

        public abstract void AddCoins(int count);

        protected abstract void eOnUpdateCountCoins();

    }

    public class NetServerCoinManager : CoinManager
    {
        CoinInfo coin;

        public NetServerCoinManager() 
        {
            coin = new CoinInfo();

            // Loading before the first-run grant makes the starting coins add to any stored
            // balance; a missing key loads as 0.
            LoadData();

            if (PlayerPrefs.GetInt("isFirstUse", 0) == 0)
            {
                this.AddCoins(GameSettings.GetStartCoins());
                PlayerPrefs.SetInt("isFirstUse", 1);
            }
        }

        void SaveData()
        {
            PlayerPrefs.SetInt("CoinsCount", coin.count);
        }

        void LoadData()
        {   
            coin.count = PlayerPrefs.GetInt("CoinsCount");
        }
        /// <summary>
        /// Sets and broadcasts the balance without writing it to PlayerPrefs.
        /// </summary>
        public void UpdateData(int newCountCoin) 
        {
            coin.count = newCountCoin;
            eOnUpdateCountCoins();
        }

        public override int  GetCountCoins()
        {
            return this.coin.count;
        }

        public override bool CostCoins(int costCount)
        {
            // An unaffordable cost returns false and leaves the balance, the message and the
            // stored value untouched.
            if (this.coin.count < costCount)
                return false;

            this.coin.count -= costCount;
            eOnUpdateCountCoins();

            SaveData();

            return true;
        }
        public override void AddCoins(int count)
        {
			this.coin.count += count;

            eOnUpdateCountCoins();
            SaveData();
        }

        protected override void eOnUpdateCountCoins()
        {
			Obvobex.AGUI.Message.Manager.MessageCall<CoinInfo>(this, CoinsCommand.UpdateCountCoins.ToString(), this.coin);
        }
    }
}
