/*
 * Unlocks geolocation campaigns from location fixes and keeps the unlocked campaign names in
 * PlayerPrefs. On entering the debriefing state it asks for a location at once, then keeps polling
 * in a single coroutine loop. LocationFinder matches each fix to a named place and a world part,
 * whose names are parsed as TypeCampaign members and opened through OpenGeoLevels. OpenGeoLevels
 * also serves the shop's OpenGeolocation message. It opens each campaign once, announces it,
 * disables the buy-all button when every geolocation is open, and saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Serialization;
using Pirates.Achievements;
using Pirates.Tool;
using UnityEngine;

/// <summary>
/// Location callback, given the point and whether a fix was obtained.
/// </summary>
public delegate void OnLocation(Vector2 point, bool isAcquired);

namespace Pirates.Achievements.Extension
{
    public class GeolocationAchievementNm : BaseAchievement
    {
        /// <summary>
        /// Set in Awake only when the component is enabled.
        /// </summary>
        public static GeolocationAchievementNm Instance { get; private set; }
        private List<string> openedGeolocationList = new List<string>();
        public Location GeoLocation;
        public LocationFinder GeoLocationFinder;

        private bool updateIsRuning = false;
        public float updateGeoDataTime = 600;

        protected override void Awake()
        {
            // A disabled component skips all setup, including the base level-load hook and
            // Instance.
            if (!this.enabled) return;
            base.Awake();
            Instance = this;
            Load();
            // Subscribes now as well, because the base class only resubscribes after a later level
            // load.
            SybscribleToEvent();
            UpdateButton();
            // Rerun on each level load, so the buy-all check stays bound to the campaign and
            // back-to-geo messages.
            SceneManager.AddOnLevelWasLoadListner(UpdateButton);
        }

        protected override void SybscribleToEvent()
        {
            Manager.MessageRegister<TypeCampaign>(this, ShopCommand.OpenGeolocation.ToString(), OpenGeoLevels);
            Manager.MessageRegister(this, Name.ClearAllScore.ConvertToString(),delegate() { openedGeolocationList.Clear() ;Save();});
        }

        void UpdateButton()
        {
            Manager.MessageRegister(this, Name.Click_Campaign_GEO.ConvertToString(), CheckIsAllGeolocationOpen);
            Manager.MessageRegister(this,Name.BackToGeo.ConvertToString(),CheckIsAllGeolocationOpen);
        }

        void CheckIsAllGeolocationOpen()
        {
            if (IsAllGeolocationOpen())
            {
                Manager.MessageCall(this,Name.Disable_Button_BuyAll.ConvertToString());
            }
        }

        bool IsAllGeolocationOpen()
        {
            // Compares counts only, so the list must hold no duplicates; OpenGeoLevels ensures
            // that through IsOpenLocation.
            return GameLevelsManager.GetAllGeolocation().Count == openedGeolocationList.Count;
        }

        protected override void OnLevelWasLoaded()
        {
            base.OnLevelWasLoaded();
            Start();
        }

        protected void Start()
        {
           FSMCore.RegisterForStateChange(this,UpdateGeo,FSMStates.Game_InDebriefing);
        }

        void UpdateGeo(FSMStates state)
        {
            GeoLocation.GetLocation(getLocation);
            StartCoroutine(UpdateGeoData());
        }

        IEnumerator UpdateGeoData()
        {
            // The guard keeps a single polling loop even if debriefing is entered many times. With
            // the default of 600, the location is requested again every ten minutes.
            if (!updateIsRuning)
            {
                updateIsRuning = true;
                while (true)
                {
                    
                    yield return new WaitForSeconds(updateGeoDataTime);
                    Debug.Log("UpdateGeoData");
                    GeoLocation.GetLocation(getLocation);
                    
                }
                
            }
        }

        aLevelMemory LevelScoreManager { get { return GameToolsFactory.Instanse.LevelScoreManager; } }

        private void getLocation(Vector2 point, bool isAcquired)
        {
            // Failed fixes and the zero point are ignored.
            if (!isAcquired) return;
            if (point == Vector2.zero) return;
            GeoLocationFinder.FindLocations();
            string pointLocationName = string.Empty;
            WorldPart.Type worldType = WorldPart.Type.None;

            if (GeoLocationFinder.curLoc != null)
                pointLocationName = GeoLocationFinder.curLoc.name;
            if (GeoLocationFinder.curWorldPart != null)
                worldType = GeoLocationFinder.curWorldPart.type;
            // Both the named place and the world part are tried, and each parse failure is caught
            // and logged on its own.
            CheckToOpenPointLocation(pointLocationName);
            CheckToOpenLocation(worldType.ToString());
        }

        void CheckToOpenPointLocation(string pointLocationName)
        {
            bool isEmpty = string.IsNullOrEmpty(pointLocationName);
            if (!isEmpty)
            {
                try
                {
                    // Place names must match TypeCampaign member names exactly; any other name
                    // throws and is logged.
                    var curTypeCampain = (TypeCampaign)Enum.Parse(typeof(TypeCampaign), pointLocationName);
                    OpenGeoLevels(curTypeCampain);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message + " " + pointLocationName);
                }
            }
        }

        void CheckToOpenLocation(string nameLoc)
        {
            try
            {
                // A location inside Russia opens the Russia campaign instead of the world part's
                // campaign.
                if (GeoLocationFinder.isRussia)
                {
                    OpenGeoLevels(TypeCampaign.Russia);
                    return;
                }
                var curTypeCampain = (TypeCampaign)Enum.Parse(typeof(TypeCampaign), nameLoc);
                OpenGeoLevels(curTypeCampain);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + " " + nameLoc);
            }
        }

        public void OpenGeoLevels(TypeCampaign typeCampaign)
        {
            if (IsOpenLocation(typeCampaign)) return;
            LevelScoreManager.OpenTypeCampaignLevels(typeCampaign);
            // Stored by member name, so renaming a TypeCampaign member stops saved entries from
            // matching.
            openedGeolocationList.Add(typeCampaign.ToString());
            Manager.MessageCall(this,Name.Achievement_OpenLocation.ConvertToString());
            CheckIsAllGeolocationOpen();
            Save();
        }

        [ContextMenu("OpenCampagin")]
        public void OpenAll()
        {
            OpenGeoLevels(TypeCampaign.Russia);
        }

        public override void Reset()
        {
            Debug.Log("Reset geolocation");
            openedGeolocationList.Clear();
            Save();
        }

        public override void Save()
        {
            PlayerPrefs.SetString("geo11", Serialize());
            PlayerPrefs.Save();
        }

        public void Load()
        {
            string stringData = PlayerPrefs.GetString("geo11", string.Empty);
            // If nothing has been saved yet, the empty list from the field initialiser is kept.
            if (stringData == string.Empty) return;
            Deserialize(stringData);
        }

        public bool IsOpenLocation(TypeCampaign typeCampaign)
        {
            if (openedGeolocationList == null) openedGeolocationList = new List<string>();
            for (int i = 0; i < openedGeolocationList.Count; i++)
            {
                if (openedGeolocationList[i] == typeCampaign.ToString())
                    return true;
            }
            return false;
        }

        string Serialize()
        {
            using (GObjectWriter2 writer = new GObjectWriter2(null))
            {
                writer.WriteObject2(openedGeolocationList);
                // The bytes are Base64-encoded so they fit in a PlayerPrefs string; Deserialize
                // reverses this.
                byte[] arr = writer.ToArray();
                return Convert.ToBase64String(arr);
            }
        }

        private void Deserialize(string stringData)
        {
            using (var reader = new GObjectReader2(Convert.FromBase64String(stringData)))
            {
                openedGeolocationList = (List<string>)reader.ReadObject2();
            }
        }
    }
}
/// <summary>
/// Unity keeps a LocationFinder and a Location on the same object as this component.
/// </summary>
[RequireComponent(typeof(LocationFinder))]
[RequireComponent(typeof(Location))]
public class GeolocationAchievement : Pirates.Achievements.Extension.GeolocationAchievementNm
{
	
}
