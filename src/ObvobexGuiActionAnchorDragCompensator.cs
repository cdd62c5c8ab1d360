/*
 * Keeps an ObvobexGuiActionAnchorDrag's dragExited flag and the five common action fields so the
 * action can be stored and rebuilt. Serialize reads them from the action, and Deserialize copies
 * them into a new instance.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionAnchorDragCompensator : Compensator
{
    public bool dragExited;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionAnchorDrag t = (ObvobexGuiActionAnchorDrag)action;
        dragExited = t.dragExited;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    /// <summary>
    /// Each call returns a new ScriptableObject instance, but fsmStates is the same array that this
    /// record holds.
    /// </summary>
    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionAnchorDrag t = ScriptableObject.CreateInstance<ObvobexGuiActionAnchorDrag>();
        t.dragExited = dragExited;
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
