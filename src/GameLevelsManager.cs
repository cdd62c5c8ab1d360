/*
 * The level catalogue: every call reads the CannonBallsSceneController asset that Resources
 * holds under "CannonBallsSceneController". A level is named X_<level>_<company>; a regular
 * campaign's own levels are those of its type that mark no geo point.
 */
using System.Collections.Generic;
using System.Linq;
using Obvobex.AGUI.Message;
using UnityEngine;

public static class GameLevelsManager
{
    const string sceneControllerPath = "CannonBallsSceneController";

    public static CannonBallsSceneController GetSceneController()
    {
        // The as cast yields null when the loaded asset is not a CannonBallsSceneController, and
        // the asset is loaded again on each call.
        return Resources.Load(sceneControllerPath, typeof(CannonBallsSceneController)) as CannonBallsSceneController;
    }

    public static List<CannonBallsSceneController.Scene> GameLevels
    {
        // Each read builds a new filtered list in the asset's order, and the next-level and
        // last-level lookups below depend on that order.
        get { return GetSceneController().GetScenes.Where(c => c.readyForBuild).ToList(); }
    }

    public static List<Compaign> GetAllCompaignInfo()
    {
        return GetSceneController().Compaigns;
    }

    public static List<Compaign> GetCompaignList()
    {
        return GetAllCompaignInfo().FindAll(c => c.type == TypeCompaignLevel.Compaign);
    }

    public static List<TypeCampaign> GetAllGeolocation()
    {
        // Each GEO entry is reduced to its typeCampaign, so the result lists campaign types, not
        // Compaign records.
        return GetAllCompaignInfo().FindAll(c => c.type == TypeCompaignLevel.GEO).ConvertAll(c => c.typeCampaign);
    }

    public static bool IsGeolocation(TypeCampaign typeCampaign)
    {
        return GetTypeCompaignLevel(typeCampaign) == TypeCompaignLevel.GEO;
    }

    public static TypeCompaignLevel GetTypeCompaignLevel(TypeCampaign typeCampaign)
    {
        Compaign compaign = GetAllCompaignInfo().Find(c => c.typeCampaign == typeCampaign);
        // With no matching entry this returns the enum's zero value, which IsGeolocation then
        // compares with GEO.
        return compaign != null ? compaign.type : 0;
    }

    public static Name GetNameForTypeCampaign(TypeCampaign typeCampaign)
    {
        // When several entries share a typeCampaign, Find takes the first one's eventToCall.
        return GetAllCompaignInfo().Find(c => c.typeCampaign == typeCampaign).eventToCall;
    }

    public static List<CannonBallsSceneController.Scene> GetCompanyLevelList(TypeCampaign typeCampaign)
    {
        if (GetCompaignList().Exists(c => c.typeCampaign == typeCampaign))
            return GameLevels.FindAll(c => c.typeLevel == typeCampaign && c.typeGeoPoint == TypeCampaign.none);
        // A GEO type, or a type with no regular campaign entry, keeps all of its levels, geo-point
        // ones included.
        return GameLevels.FindAll(c => c.typeLevel == typeCampaign);
    }

    public static CannonBallsSceneController.Scene GetLastLevelForCompany(TypeCampaign typeCampaign)
    {
        // LastOrDefault gives null when the type has no ready levels.
        return GetCompanyLevelList(typeCampaign).LastOrDefault();
    }

    public static CannonBallsSceneController.Scene GetLevelForName(string levelName)
    {
        return GameLevels.Find(c => c.sceneName == levelName);
    }

    public static TypeCampaign GetTypeCampainForName(string levelName)
    {
        CannonBallsSceneController.Scene level = GetLevelForName(levelName);
        return level != null ? level.typeLevel : TypeCampaign.none;
    }

    public static string GetNextCompanyLevel(string levelName)
    {
        List<CannonBallsSceneController.Scene> levels = GetCompanyLevelList(GetTypeCampainForName(levelName));
        // A name missing from the list gives index -1, so index + 1 is 0 and the list's first
        // level is returned if there is one; the last level gives null.
        int index = levels.FindIndex(c => c.sceneName == levelName);
        return index + 1 < levels.Count ? levels[index + 1].sceneName : null;
    }

    public static string GetOfficialName(string levelName)
    {
        CannonBallsSceneController.Scene level = GetLevelForName(levelName);
        // The localized text for the system language wins; without a localization list or a match,
        // sceneOfficialName is used.
        SerializationData localized = level.localization == null ? null : level.localization.Find(c => c.language == Application.systemLanguage);
        return localized != null ? localized.text : level.sceneOfficialName;
    }

    public static string GetCompanyAndLevelNumber()
    {
        string[] parts = SceneManager.GetActiveSceneName().Split('_');
        // For an active scene named L_4_2 the parts are L, 4 and 2, giving "2-4" (company, then
        // level); a name with fewer than three parts gives an empty string.
        return parts.Length > 2 ? parts[2] + "-" + parts[1] : string.Empty;
    }
}
