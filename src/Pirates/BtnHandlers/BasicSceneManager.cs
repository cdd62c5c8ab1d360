/*
 * Shows one campaign's star and score totals in two labels, reading both once in Start from the
 * level score store on GameToolsFactory.Instanse. CampainInfo adds nothing to CampainInfoNm.
 */
using Obvobex.AGUI.GUI;
using Obvobex.AGUI.Message;
using Pirates.Tool;
using UnityEngine;
using Pirates.BtnHandlers;

namespace Pirates.BtnHandlers
{
    public class CampainInfoNm : MonoBehaviour
    {
        public TypeCampaign typeCampaign;
        public AccessTextScript StarsLabel;
        public AccessTextScript ScoreLabel;

        private void SetCountStars(int count)
        {
            StarsLabel.SetText(count.ToString());
        }

        private void SetScore(int count)
        {
            // A score below 1 shows as an empty label rather than a number; for example, 0 gives
            // an empty string and 250 gives "250".
            ScoreLabel.SetText(count < 1 ? string.Empty : count.ToString());
        }

        private aLevelMemory LevelScoreManager
        {
            get { return GameToolsFactory.Instanse.LevelScoreManager; }
        }

        protected void Start()
        {
            SetCountStars(LevelScoreManager.GetCountStarInCompany(typeCampaign));
            SetScore(LevelScoreManager.GetCountScoreInCompany(typeCampaign));
        }
    }
}

 public class CampainInfo : CampainInfoNm
{
}
