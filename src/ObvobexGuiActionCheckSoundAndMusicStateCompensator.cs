/*
 * Saves only the five common fields of an ObvobexGuiActionCheckSoundAndMusicState action, since
 * the record declares nothing else, and restores them into a new instance.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionCheckSoundAndMusicStateCompensator : Compensator
{
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    /// <summary>
    /// The cast expects exactly this action type; anything else throws.
    /// </summary>
    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionCheckSoundAndMusicState t = (ObvobexGuiActionCheckSoundAndMusicState)action;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    /// <summary>
    /// CreateInstance is used because the action is a ScriptableObject; each call gives a new,
    /// separate object.
    /// </summary>
    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionCheckSoundAndMusicState t = ScriptableObject.CreateInstance<ObvobexGuiActionCheckSoundAndMusicState>();
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
