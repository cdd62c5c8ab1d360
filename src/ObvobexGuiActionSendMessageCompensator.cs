/*
 * Carries the message name, the array of extra message names and the foldout flag of an
 * ObvobexGuiActionSendMessage, plus the common fields, so the action can be saved and rebuilt.
 * Serialize and Deserialize copy the same nine fields.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionSendMessageCompensator : Compensator
{
    public Name message;
    public Name[] moreMessages;
    /// <summary>
    /// Copied along with the rest, so the rebuilt action keeps this flag's value.
    /// </summary>
    public bool moreMessageNamesFoldoutOpen;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionSendMessage t = (ObvobexGuiActionSendMessage)action;
        message = t.message;
        moreMessages = t.moreMessages;
        moreMessageNamesFoldoutOpen = t.moreMessageNamesFoldoutOpen;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    /// <summary>
    /// moreMessages is shared with the rebuilt action as the same array, not a copy.
    /// </summary>
    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionSendMessage t = ScriptableObject.CreateInstance<ObvobexGuiActionSendMessage>();
        t.message = message;
        t.moreMessages = moreMessages;
        t.moreMessageNamesFoldoutOpen = moreMessageNamesFoldoutOpen;
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
