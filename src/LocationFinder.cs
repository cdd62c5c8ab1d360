/*
 * Finds where the last position of the Location beside it lies: among the WorldPart objects under
 * this one, a part of type None is a place (its object's name names the place's campaign) and the
 * others are parts of the world. isRussia tells whether the position lies in the russia area.
 */
using UnityEngine;

[RequireComponent(typeof(Location))]
public class LocationFinder : MonoBehaviour
{
    public Rect russia;

    public WorldPart curLoc;
    public WorldPart curWorldPart;
    public bool isRussia;

    public void FindLocations()
    {
        Vector2 point = GetComponent<Location>().point;
        curLoc = null;
        curWorldPart = null;
        foreach (WorldPart part in GetComponentsInChildren<WorldPart>())
        {
            if (!part.area.Contains(point)) continue;
            if (part.type == WorldPart.Type.None)
                curLoc = part;
            else
                curWorldPart = part;
        }
        isRussia = russia.Contains(point);
    }
}
