/*
 * Sets each GameObject in targetsObjects active, inactive, or to the opposite of its own current
 * state. Null entries are skipped and None changes nothing.
 */
using ACCESS.Action;
using UnityEngine;

/// <summary>
/// Activate/deactivate game objects.
/// </summary>
[ACCESS.Attributes.Group("Object")]
public class AccessActionSetActive : ACCESS.Action.AccessActionBase
{
    public ActionOnOff set;
    public GameObject[] targetsObjects;
    public bool recursively;

    public override void DoAction(params object[] data)
    {
        // targetsObjects must not be null, since its Length is read before the loop starts.
        for (int i = targetsObjects.Length , cnt = 0;cnt < i;++cnt)
        {
            GameObject obj = targetsObjects[cnt];
            if (obj)
            {
                switch (set)
                {
                case ActionOnOff.On:
                    Do(obj, true);
                    break;
                case ActionOnOff.Off:
                    Do(obj, false);
                    break;
                case ActionOnOff.PingPong:
                    // Toggles by activeSelf, so an object that is inactive only because a parent
                    // is inactive still reads as active and gets switched off.
                    Do(obj, !obj.activeSelf);
                    break;
                case ActionOnOff.None:
                    break;
                }
            }
        }
    }

    void Do(GameObject mb, bool state)
    {
        if (recursively)
            mb.SetActive(state);
        else
            mb.SetActive(state);
    }
}
