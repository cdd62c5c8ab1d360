/*
 * Holds game-wide configuration in a ScriptableObject: campaigns, per-scene settings, sound
 * prefabs by physic material, limits, star thresholds, starting coins, unlock prices and shop
 * items. GetScenes returns the local Scenes array unless alternativeScenes is assigned, in which
 * case it reads the scenes from that object's AlternativeScenes component. Sound lookups are
 * cached by lowercase material name. Unlock lookups fall back to a default price with text in the
 * system language.
 */
using UnityEngine;
using Obvobex.AGUI.Message;
using System.Linq;
using System.Collections.Generic;
using Pirates.Tool;

public class CannonBallsSceneController : ScriptableObject
{

    #region CompaignController

    public List<Compaign> Compaigns;
    #endregion

    #region Scenes

    [System.Serializable]
    public class Scene
    {
        public string sceneName;
        public TypeCampaign typeLevel;
        public TypeCampaign typeGeoPoint;
        public bool haveLightVersion = false;
        [HideInInspector]
        public Ball[] cannonBalls;
        public List<Ball> ballsPool;
        public string sceneOfficialName;
        public List<SerializationData> localization;
        public bool readyForBuild = true;
        public float hindranceSight = 1;
        public float timeBeforeLevelEnd = 10;
    }


    [HideInInspector]
    public Scene[] GetScenes
    {
        get
        {
            // An assigned alternativeScenes object takes precedence, and it must carry an
            // AlternativeScenes component for the lookup to succeed.
            if (alternativeScenes == null)
                return Scenes;
            else
                return alternativeScenes.GetComponent<AlternativeScenes>().GetScenes;
        }
    }



    [SerializeField]
    Scene[] Scenes;

    public GameObject alternativeScenes;

    #endregion

    #region CannonBalls

    [System.Serializable]
    public class Ball
    {
        public CannonBall.Type ballType;
        [HideInInspector]
        public int count = 1;
    }


    #endregion

    #region Sounds
    [System.Serializable]
    public class SoundsByType
    {
        public string name;
        public GameObject sound;
    }

    public SoundsByType[] soundsByType;

    /// <summary>
    /// Maps a lowercase material name to its sound prefab, filled only by GetSoundByMaterialName.
    /// </summary>
    Dictionary<string, GameObject> _cashedSounds = new Dictionary<string, GameObject>();

    public int maxActiveSounds = 5;

    public int maxActiveScore = 15;

    public int maxActiveDeathFx = 7;

    public float minHitSoundEnergy = 1f;

    public float twoStar = 0.8f;

    public float threeStar = 0.9f;

    public int startGameCoins = 60;

    public float guiFlareSpeed = 0.3f;

    public List<GameObject> extraSounds;

    public List<GameObject> OnTargetSounds;

    public List<GameObject> OnTargetLaughSounds;

    public int RewardCoinsToLevel = 12;

    public GameObject GetSoundByMaterialName(PhysicMaterial material)
    {
        if (material == null)
            return null;

        GameObject s = null;

        string materialName = material.name.ToLower();

        // A cache hit skips the search. Only successful matches are cached, so an unmatched
        // material is searched again on every call.
        if (_cashedSounds.TryGetValue(materialName, out s))
            return s;

        // The match is a case-insensitive substring test of the entry name against the material
        // name, and the first entry in array order wins. For example, material "Wood" becomes
        // "wood", which matches an entry named "Wood_Hit".
        SoundsByType soundByType = soundsByType.FirstOrDefault(t => t.name.ToLower().Contains(materialName));

        if (soundByType != null)
        {
            _cashedSounds.Add(materialName, soundByType.sound);
            s = soundByType.sound;
        }

        return s;
    }

    #endregion

    #region UnlockLevelController

    public List<UnlockLevelItem> UnlockLevelPrice;

    public List<SerializationData> unlocTextLocalization;

    public int UnlockGeoPointsDefaultPrice = 30;

    public UnlockLevelItem GetItemInfo(TypeCampaign typeUnlockLevel)
    {
        UnlockLevelItem item = UnlockLevelPrice.Find(c => c.unlock == typeUnlockLevel);

        // If no explicit price entry exists, a new item is built with UnlockGeoPointsDefaultPrice.
        // Its text is the system language's localization, or "BUY for" if none matches. The
        // fallback is not stored, so each call returns a fresh object.
        if (item == null)
        {
            string description = "BUY for";
            SerializationData localizationData = unlocTextLocalization.Find(c => c.language.Equals(Application.systemLanguage));
            if (localizationData != null)
                description = localizationData.text;

            item = new UnlockLevelItem() { price = UnlockGeoPointsDefaultPrice, unlock = typeUnlockLevel, description = description };
        }

        return item;
    }
    #endregion

    #region ShopController
    public List<Item> shopItems;

    public Item GetItemInfo(TypeItem typeItem)
    {
        // Returns null when no shop item has the given type.
        return shopItems.Find(c => c.nameType == typeItem);
    }
    #endregion


}

/// <summary>
/// Pairs a language with its text. It is used for scene localization and for unlock descriptions
/// picked by the system language.
/// </summary>
[System.Serializable]
public class SerializationData
{
    public SystemLanguage language;
    public string text;
}
