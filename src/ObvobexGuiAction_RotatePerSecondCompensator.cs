/*
 * Captures the transform reference, rotation angles, Space, id and shared settings of an
 * ObvobexGuiAction_RotatePerSecond, and Deserialize builds a new instance with the same values.
 * The id becomes a UIN on capture and a string again on rebuild.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;
using UnityEngine;

public class ObvobexGuiAction_RotatePerSecondCompensator : Compensator
{
    public Transform _transform;
    public Vector3 angles;
    /// <summary>
    /// Unity's Space enum, which selects world or self space.
    /// </summary>
    public Space relativeTo;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    public override void Serialize(ObvobexGUIActionBase action)
    {
        var command = ((ObvobexGuiAction_RotatePerSecond)action);
        // Copies the action's transform member, not the transform of any scene object.
        _transform = command.transform;
        angles = command.angles;
        relativeTo = command.relativeTo;
        id = (UIN)command.id;
        isOpenedInEditor = command.isOpenedInEditor;
        inAction = command.inAction;
        // Shares the array reference rather than copying it.
        fsmStates = command.fsmStates;
        waitBeforeAction = command.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        var command = ScriptableObject.CreateInstance<ObvobexGuiAction_RotatePerSecond>();
        command.transform = _transform;
        command.angles = angles;
        command.relativeTo = relativeTo;
        command.id = (string)id;
        command.isOpenedInEditor = isOpenedInEditor;
        command.inAction = inAction;
        command.fsmStates = fsmStates;
        command.waitBeforeAction = waitBeforeAction;
        return command;
    }
}
