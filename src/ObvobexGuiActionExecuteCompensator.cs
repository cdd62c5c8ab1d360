/*
 * Stores an ObvobexGuiActionExecute action and rebuilds it, and also turns its list of
 * ExecuteElement entries into a Base64 string. Serialize copies the fields and encodes the list
 * through GObjectWriter2. Deserialize decodes that string through GObjectReader2, so the rebuilt
 * list comes from executeElementData and not from the ExecuteElements field.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;


[Serializable]
public class ObvobexGuiActionExecuteCompensator : Compensator
{
    public UnityEngine.Object TargetObject;
    public List<ExecuteElement> ExecuteElements;
    public UnityEngine.Object reflected_component;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;
    /// <summary>
    /// Base64 text of the bytes written by SerializeExecute; Deserialize needs it to be set, since
    /// Convert.FromBase64String throws on null.
    /// </summary>
    public string executeElementData;



    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionExecute t = (ObvobexGuiActionExecute)action;
        TargetObject = t.TargetObject;
        ExecuteElements = t.ExecuteElements;
        executeElementData = SerializeExecute(ExecuteElements);
        reflected_component = t.reflected_component;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionExecute t = ScriptableObject.CreateInstance<ObvobexGuiActionExecute>();
        t.TargetObject = TargetObject;
        // The decoded list is also stored back into this record's ExecuteElements, so the record
        // and the action share that list.
        ExecuteElements = DeserializeExecute(executeElementData);
        t.ExecuteElements = ExecuteElements;
        t.reflected_component = reflected_component;
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }

    private string SerializeExecute(List<ExecuteElement> executeElem)
    {
        using (var writer = new GObjectWriter2(null))
        {
            writer.WriteObject2(executeElem);
            // ToArray is read inside the using block, before the writer is disposed.
            byte[] data = writer.ToArray();
            string serializedData = System.Convert.ToBase64String(data);
            return serializedData;
        }
    }

    private List<ExecuteElement> DeserializeExecute(string executeElemData)
    {
        using (var reader = new GObjectReader2(System.Convert.FromBase64String(executeElemData)))
        {
            return (List<ExecuteElement>)reader.ReadObject2();
        }
    }
   
}
