/*
 * An area of the map in longitude (x) and latitude (y): a part of the world, or with type None a
 * single place. The type names match the geo campaigns (TypeCampaign).
 */
using UnityEngine;

public class WorldPart : MonoBehaviour
{
    public enum Type
    {
        None,
        NorthAmerica,
        SouthAmerica,
        Europe,
        Asia,
        Africa,
        AustraliaOceania
    }

    public Type type;
    public Rect area;
}
