/*
 * Carries the target of an ObvobexGuiActionDestroy, typed as any UnityEngine.Object, plus the
 * common fields, and rebuilds the action from them.
 */
using System;
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionDestroyCompensator : Compensator
{
    /// <summary>
    /// Fully qualified because the file also imports System, whose Object would otherwise clash.
    /// </summary>
    public UnityEngine.Object target;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionDestroy t = (ObvobexGuiActionDestroy)action;
        target = t.target;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    /// <summary>
    /// The rebuilt action refers to the same target object, not a copy of it.
    /// </summary>
    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionDestroy t = ScriptableObject.CreateInstance<ObvobexGuiActionDestroy>();
        t.target = target;
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
