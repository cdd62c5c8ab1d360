/*
 * Marks an object that leaves prints: while enabled it stands in footprintsTransform, where
 * Footprints stamps printTexture of the given size under it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FootprintComponent : MonoBehaviour
{
    public static List<FootprintComponent> footprintsTransform = new List<FootprintComponent>();

    public Texture printTexture;
    public float size = 1f;

    void OnEnable()
    {
        footprintsTransform.Add(this);
    }

    void OnDisable()
    {
        footprintsTransform.Remove(this);
    }
}
