/*
 * Sets each GameObject in targetsObjects active, inactive, or to the opposite of its own current
 * state. Null entries are skipped and None changes nothing.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using UnityEngine;

/// <summary>
/// Activate/deactivate game objects.
/// </summary>
[Group("Object")]
public class ObvobexGuiActionSetActive : ObvobexGUIActionBase
{
    public ActionOnOff set;
    public GameObject[] targetsObjects;
    public bool recursively;

    public override void DoAction(params object[] data)
    {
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
        mb.SetActive(state);
    }
}
