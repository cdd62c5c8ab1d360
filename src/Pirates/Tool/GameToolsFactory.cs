/*
 * Lazily builds one shared holder of the level score store and the coin manager. The first access
 * through Instanse or GetCoinManager creates both and also constructs a ShopController.
 */
using UnityEngine;

namespace Pirates.Tool
{
	public class GameToolsFactory       
	{
		private static GameToolsFactory instanse;
		
		private CoinManager coinManager;
		private  aLevelMemory levelScoreManager;

		private GameToolsFactory() 
		{
			this.levelScoreManager = new LevelDataList();
            this.coinManager = new NetServerCoinManager();
            new ShopController();
		}

		public static GameToolsFactory Instanse {

			get{ 
				if (instanse == null)
					instanse = new GameToolsFactory();

				return instanse;
			}
		}

		public aLevelMemory LevelScoreManager{
			get{return levelScoreManager;}
		}

		public static CoinManager GetCoinManager() 
		{ 
			return Instanse.coinManager;
		}


	}
}
