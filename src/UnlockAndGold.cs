/*
 * One frame after start, unlocks all levels, adds 999 coins, sets all stars in every campaign and
 * opens the levels of each geolocation.
 */
using System.Collections;
using Pirates.Achievements.Extension;
using Pirates.Tool;
using UnityEngine;

public class UnlockAndGold : MonoBehaviour
{
    private IEnumerator Start()
    {
        // Runs after the first frame has finished rendering, not during Start itself.
        yield return new WaitForEndOfFrame();
        GameToolsFactory.Instanse.LevelScoreManager.UnlockAllLevels();
        GameToolsFactory.GetCoinManager().AddCoins(999);

        foreach (Compaign VARIABLE in GameLevelsManager.GetCompaignList())
        {
            ((LevelDataList)GameToolsFactory.Instanse.LevelScoreManager).SetAllStars(VARIABLE.typeCampaign);
        }
        foreach (TypeCampaign VARIABLE in GameLevelsManager.GetAllGeolocation())
        {
            GeolocationAchievementNm.Instance.OpenGeoLevels(VARIABLE);
        }
    }
}
