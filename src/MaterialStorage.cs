/*
 * Holds a list of materials set in the inspector; it has no logic.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialStorage : MonoBehaviour
{
    public List<Material> iphone4Materials;
}
