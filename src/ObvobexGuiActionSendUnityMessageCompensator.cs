/*
 * Keeps the message text, message type, Unity send options and target objects of an
 * ObvobexGuiActionSendUnityMessage, plus the common fields, and rebuilds the action from them.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionSendUnityMessageCompensator : Compensator
{
    public string message;
    /// <summary>
    /// Uses the enum nested in the action class, so this record depends on that type.
    /// </summary>
    public ObvobexGuiActionSendUnityMessage.UnityMessageType messageType;
    /// <summary>
    /// Unity's SendMessageOptions enum, copied by value.
    /// </summary>
    public SendMessageOptions options;
    public GameObject[] targets;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionSendUnityMessage t = (ObvobexGuiActionSendUnityMessage)action;
        message = t.message;
        messageType = t.messageType;
        options = t.options;
        targets = t.targets;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    /// <summary>
    /// targets is handed over as the same GameObject array, so a change on either side shows on the
    /// other.
    /// </summary>
    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionSendUnityMessage t = ScriptableObject.CreateInstance<ObvobexGuiActionSendUnityMessage>();
        t.message = message;
        t.messageType = messageType;
        t.options = options;
        t.targets = targets;
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
