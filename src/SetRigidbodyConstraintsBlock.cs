/*
 * Merges up to six RigidbodyConstraints inputs into one flag set, applies it to an optional
 * Rigidbody and passes both the body and the merged value on. All of it happens in the single Set
 * entry trigger, after which DONE and any custom triggers fire.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

[VisualLogicBlock("Combine Constraints", Category = "Rigidbody")]
[VisualLogicBlockDescription("Smooth per second movement")]
public class SetRigidbodyConstraintsBlock : LogicBlock
{
    [Parameter(VariableType.InControl, typeof(Rigidbody), Name = "Target rigidbody")]
    public Variable target;
    [Parameter(VariableType.InControl, typeof(RigidbodyConstraints), Name = "Constraints 0")]
    public Variable c0;
    [Parameter(VariableType.InControl, typeof(RigidbodyConstraints), Name = "Constraints 1")]
    public Variable c1;
    [Parameter(VariableType.InControl, typeof(RigidbodyConstraints), Name = "Constraints 2")]
    public Variable c2;
    [Parameter(VariableType.InControl, typeof(RigidbodyConstraints), Name = "Constraints 3")]
    public Variable c3;
    [Parameter(VariableType.InControl, typeof(RigidbodyConstraints), Name = "Constraints 4")]
    public Variable c4;
    [Parameter(VariableType.InControl, typeof(RigidbodyConstraints), Name = "Constraints 5")]
    public Variable c5;

    [Parameter(VariableType.OutControl, typeof(Rigidbody), Name = "Target rigidbody")]
    public Variable rbodyOut;
    [Parameter(VariableType.OutControl, typeof(RigidbodyConstraints), Name = "Result Constraints")]
    public Variable result;
    

    [EntryTrigger]
    public void Set()
    {
        Rigidbody tar = target.Value as Rigidbody;
        rbodyOut.Value = tar;
        // The inputs are bit flags, so OR-ing them unions the freezes. FreezePositionX (2) with
        // FreezeRotationY (32) gives 34, and repeated or None inputs add nothing.
        RigidbodyConstraints res = (RigidbodyConstraints) ((int)c0.Value | (int)c1.Value | (int)c2.Value | (int)c3.Value | (int)c4.Value | (int)c5.Value);
        
        // With no body the merged value is still written to Result Constraints, so the result can
        // be used on its own.
        if(tar!= null)
        {
            tar.constraints = res;
        }
        result.Value = res;

        ActivateTrigger();
        ActivateCustomTriggers();
    }

    public override void OnInitializeDefaultData()
    {
        
        RegisterOutputTrigger("DONE");
        AddCustomTrigger();
    }
}
