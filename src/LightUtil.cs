/*
 * Reports whether this is the light version; it returns false unconditionally.
 */
using UnityEngine;

public static class LightUtil {

    public static bool IsLightVersion()
    {
        return false;
    }
}
