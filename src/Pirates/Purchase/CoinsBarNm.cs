/*
 * Shows the coin count in a text element. Start polls each frame until the coin manager exists,
 * prints its count, then subscribes to coin-update messages so later changes are shown. A
 * level-loaded listener, added in Awake and removed in OnDestroy, routes back into Start.
 */
using Pirates.Tool;
using System.Collections;
using UnityEngine;
using Obvobex.AGUI.Message;

using CCoinManager = Pirates.Tool.GameToolsFactory;

namespace Pirates.Purchase
{
    public class CoinsBarNm : MonoBehaviour
    {
        public AccessTextScript text;

        void Awake()
        {
            SceneManager.AddOnLevelWasLoadListner(OnLevelWasLoaded);
        }

        void OnDestroy()
        {
            // The listener is removed here so the scene manager does not call into a destroyed
            // component.
            SceneManager.RemOnLevelWasLoadListner(OnLevelWasLoaded);
        }
        IEnumerator Start()
        {
        while (CCoinManager.GetCoinManager() == null){yield return null;}
            ShowCoins(CCoinManager.GetCoinManager().GetCountCoins());
            Manager.MessageRegister<Pirates.Tool.CoinInfo>(this, CoinsCommand.UpdateCountCoins.ToString(), OnUpdateCountCoinsHandler);
        }

        void OnLevelWasLoaded()
        {
            StartCoroutine(Start());
        }

        private void ShowCoins(int count)
        {
            // Concatenating with an empty string turns the int into its decimal text, so 250
            // becomes "250".
            text.SetText(string.Empty + count);
        }

        private void OnUpdateCountCoinsHandler(CoinInfo info)
        {
            ShowCoins(info.count);
        }
    }
}
