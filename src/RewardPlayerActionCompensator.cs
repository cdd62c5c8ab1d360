/*
 * Round-trips a RewardPlayerAction's gold amount and shared action settings through serializable
 * fields. Unlike the UIN-based compensators, the id stays a plain string in both directions.
 * Deserialize creates a new instance and copies each value back, and the fsmStates array is shared
 * by reference.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using UnityEngine;

public class RewardPlayerActionCompensator : Compensator
{
    public int countRewardGold;
    public string id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    public override void Serialize(ObvobexGUIActionBase action)
    {
        // The explicit cast throws InvalidCastException for any other action type.
        var command = ((RewardPlayerAction)action);
        countRewardGold = command.countRewardGold;
        id = command.id;
        isOpenedInEditor = command.isOpenedInEditor;
        inAction = command.inAction;
        fsmStates = command.fsmStates;
        waitBeforeAction = command.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        var command = ScriptableObject.CreateInstance<RewardPlayerAction>();
        command.countRewardGold = countRewardGold;
        command.id = id;
        command.isOpenedInEditor = isOpenedInEditor;
        command.inAction = inAction;
        command.fsmStates = fsmStates;
        command.waitBeforeAction = waitBeforeAction;
        return command;
    }
}
