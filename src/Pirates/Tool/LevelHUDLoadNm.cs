/*
 * Fills child level-selection buttons with the scene names of a chosen campaign. Start subscribes
 * one handler per campaign event. Ordinary campaigns reload the buttons and set the comic screen
 * from whether the campaign's first level is complete; geolocation campaigns reload the buttons
 * and broadcast the level count. The button list is collected once and cached until a
 * BackToCampaigns message clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obvobex.AGUI.Animations;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using UnityEngine;
using xmLibrary;
using static CannonBallsSceneController;
using Obvobex.AGUI.SmallAnimations;
namespace Pirates.Tool
{
    public class LevelHUDLoadNm : MonoBehaviour 
    {
        /// <summary>
        /// Scenes of the campaign last loaded by either handler.
        /// </summary>
        List<CannonBallsSceneController.Scene> levelsList = new List<CannonBallsSceneController.Scene>();
        List<SelectLevel> buttons;


        
        private List<SelectLevel> Buttons
        {
            get 
            {
                // Children are sorted by object name as text, so "Button10" comes before
                // "Button2"; this order decides which button gets which level.
                if (buttons == null)
                {
                    buttons = new List<SelectLevel>();
                    SelectLevel[] bs = GetComponentsInChildren<SelectLevel>()
                        .OrderBy(t => t.name)
                        .ToArray();
                    foreach (var buttonName in bs)
                    {
                        buttons.Add(buttonName);
                    }
                }
                return buttons;
            }
        }

        void Start()
        {
            Manager.MessageRegister(this, Name.Click_GEO_Other.ConvertToString(), ClearLevelsButtons);

            // Dropping the cache makes the next Buttons access read the children again.
            Manager.MessageRegister(this, Name.BackToCampaigns.ConvertToString(), delegate{buttons = null;});

            foreach (var companyLevels in GameLevelsManager.GetAllCompaignInfo())
            {
                // Geolocation campaigns use a different handler, and continue skips the ordinary
                // subscription.
                if (GameLevelsManager.IsGeolocation(companyLevels.typeCampaign))
                {
                    SybscribleGeoCompany(companyLevels);
                    continue;
                }

                SybscribleCompany(companyLevels);
            }
        }

        /// <summary>
        /// Message name under which GeoCampaignHandler sends the number of levels loaded.
        /// </summary>
        public static string SetLevelsCount = "SetLevelsCount";

        void SybscribleCompany(Compaign compaign)
        {
            // The lambda captures the campaign, so each event loads its own campaign type.
            ACCESS.Message.Manager.MessageRegister(this, compaign.eventToCall.ToString(), () => 
            {
                LoadCampagin(compaign.typeCampaign);

            });
        }

        void SybscribleGeoCompany(Compaign compaign)
        {
            ACCESS.Message.Manager.MessageRegister(this, compaign.eventToCall.ToString(), (() =>
            {
                GeoCampaignHandler(compaign.typeCampaign);

            }));
        }


        List<CannonBallsSceneController.Scene> GetLevelsList(TypeCampaign type) 
        {
            return GameLevelsManager.GetCompanyLevelList(type);
        }


        void LoadCampagin(TypeCampaign typeCampaign)
        {
            // Sets SetVisual false on every button first, so buttons from a longer previous
            // campaign do not keep their state.
            ClearLevelsButtons();

            levelsList = GetLevelsList(typeCampaign);

            FillButtons(levelsList);

            InitComixScreen(typeCampaign);
        }

        void InitComixScreen(TypeCampaign typeCampaign)
        {
            string firstLevel = GameToolsFactory.Instanse.LevelScoreManager.GetFirstCompanyLevelName(typeCampaign);

            LevelDataInfo info = GameToolsFactory.Instanse.LevelScoreManager.GetLevelInfo(firstLevel);

            // A complete first level switches the comic screen off; otherwise it is shown.
            if (info.IsComplete)
                FSMCore.SetStateOn(FSM2VisualStudio.Comix.OFF, this);
            else
                FSMCore.SetStateOn(FSM2VisualStudio.Comix.ON, this);
            
        }

        void GeoCampaignHandler(TypeCampaign typeCampaign)
        {
            ClearLevelsButtons();

            levelsList = GetLevelsList(typeCampaign);

            FillButtons(levelsList);

            Manager.MessageCall<int>(this, SetLevelsCount, levelsList.Count);

        }

        void ClearLevelsButtons()
        {
            foreach (var butt in Buttons)
            {
                butt.SetVisual = false;
            }
        }

        //Count list to be equal buttons count separately
        void FillButtons(List<Scene> levelsList)
        {
            // Stops at the shorter list; for example, 10 buttons and 6 levels fill the first 6 and
            // leave the last 4 as cleared.
            for(int index=0; index< Buttons.Count && index < levelsList.Count; index ++)
            {
                Buttons[index].SetLevelName = levelsList[index].sceneName;
            }
        }

    }
}
