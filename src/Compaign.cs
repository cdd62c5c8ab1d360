/*
 * Serializable campaign entry pairing an event to call with a campaign type, name and level type.
 */
using Obvobex.AGUI.Message;
using UnityEngine;

[System.Serializable]
public class Compaign
{
    public Name eventToCall;
    public TypeCampaign typeCampaign;
    public string nameCompaign;
    public TypeCompaignLevel type;


}
