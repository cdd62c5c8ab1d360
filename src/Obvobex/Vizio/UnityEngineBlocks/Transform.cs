/*
 * Wraps Unity Transform members as visual logic blocks that share one flow. Entering In reads the
 * Transform input with an as-cast. If the cast yields null, the block writes a message to its
 * Error Message output and fires Error; otherwise it reads or writes one member and fires its
 * trigger without a name. Get blocks push the member's current value to an output. Set blocks
 * write an input value into the Transform and pass that same Transform on, so Set blocks can be
 * chained. The Find blocks look up a child by name and echo the name back out.
 */
using System;
using Obvobex.Vizio.Runtime;
using Obvobex;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// The value is pushed when In runs, not when the output is read, so the output keeps the value
    /// from the last entry until In runs again.
    /// </summary>
    [VisualLogicBlock("eulerAngles", "UnityEngine/Transform", ParentName="Transform Get")]
    [VisualLogicBlockDescription("Return eulerAngles (Vector3) property of Transform")]
    public class TransformeulerAnglesGet : LogicBlock
    {
        [Parameter(VariableType.Input, typeof(UnityEngine.Transform), Name="Transform")]
        public Variable TransformIn;

        [Parameter(VariableType.Output, typeof(UnityEngine.Vector3), Name="eulerAngles")]
        public Variable euleranglesOut;

        /// <summary>
        /// Written only on the Error path; a successful run leaves it untouched.
        /// </summary>
        [Parameter(VariableType.Output, typeof(System.String), Name="Error Message")]
        public Variable errorMessage;

        /// <summary>
        /// Both outputs are registered at setup. In fires Error by name and the other trigger
        /// without one.
        /// </summary>
        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            UnityEngine.Transform ref_Transform;
            
            
            // The as-cast yields null both for an empty input and for a value of another type.
            // Unity's overloaded == also treats a destroyed Transform as null, so all three cases
            // go to Error instead of throwing.
            ref_Transform = TransformIn.Value as UnityEngine.Transform;

            if (ref_Transform == null)
            {
                // The message is written before Error fires, so blocks run by that trigger can
                // read it.
                errorMessage.Value = "Transform is NULL";
                ActivateTrigger("Error");
            }
            else
            {
                // eulerAngles is the world rotation in degrees, derived from a quaternion, so it
                // may differ from the angles last set; for example, (0, -90, 0) reads back as (0,
                // 270, 0).
                euleranglesOut.Value = ref_Transform.eulerAngles;
                ActivateTrigger();
            }
        }
    }

    /// <summary>
    /// Transform.FindChild()
    /// 
    /// Input parameters:
    ///  - Transform Instance (Transform)
    ///  - name (String)
    /// 
    /// Output parameters:
    ///  - name (String)
    ///  - result (Transform)
    /// </summary>
    [VisualLogicBlock("FindChild", "UnityEngine/Transform", ParentName="Transform Do")]
    [VisualLogicBlockDescription("Transform.FindChild()\r\n\r\nInput parameters:\r\n" +
            " - Transform Instance (Transform)\r\n - name (String)\r\n\r\nOutput parameters:\r\n" +
            " - name (String)\r\n - result (Transform)\r\n")]
    public class TransformFindChildDo : LogicBlock
    {
        [Parameter(VariableType.Input, typeof(Transform), Name="Transform Instance")]
        public Variable TransformIn;

        [Parameter(VariableType.Output, typeof(System.String), Name="Error Message")]
        public Variable errorMessage;

        [Parameter(VariableType.Input, typeof(System.String), Name="name")]
        public Variable nameIn;

        [Parameter(VariableType.Output, typeof(System.String), Name="name")]
        public Variable nameOut;

        [Parameter(VariableType.Output, typeof(Transform), Name="result")]
        public Variable result;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            // Same null test as the Get blocks, but returning early leaves result and nameOut
            // unwritten on the Error path.
            Transform ref_TransformIn = TransformIn.Value as Transform;

            if (ref_TransformIn == null)
            {
                errorMessage.Value = "Transform Instance is NULL";
                ActivateTrigger("Error");
                return;
            }
            // A missing child is not an error. The call returns null, result gets null and the
            // normal trigger still fires, so the graph must test result itself.
            result.Value = ref_TransformIn.FindChild((System.String) nameIn.Value);
            // The searched name is echoed to nameOut, so later blocks can use it without a wire
            // back to the input.
            nameOut.Value = nameIn.Value;
            ActivateTrigger();
        }
    }

    /// <summary>
    /// Transform.Find()
    /// 
    /// Input parameters:
    ///  - Transform Instance (Transform)
    ///  - name (String)
    /// 
    /// Output parameters:
    ///  - name (String)
    ///  - result (Transform)
    /// </summary>
    [VisualLogicBlock("Find", "UnityEngine/Transform", ParentName="Transform Do")]
    [VisualLogicBlockDescription("Transform.Find()\r\n\r\nInput parameters:\r\n" +
            " - Transform Instance (Transform)\r\n - name (String)\r\n\r\nOutput parameters:\r\n" +
            " - name (String)\r\n - result (Transform)\r\n")]
    public class TransformFindDo : LogicBlock
    {
        [Parameter(VariableType.Input, typeof(Transform), Name="Transform Instance")]
        public Variable TransformIn;

        [Parameter(VariableType.Output, typeof(System.String), Name="Error Message")]
        public Variable errorMessage;

        [Parameter(VariableType.Input, typeof(System.String), Name="name")]
        public Variable nameIn;

        [Parameter(VariableType.Output, typeof(System.String), Name="name")]
        public Variable nameOut;

        [Parameter(VariableType.Output, typeof(Transform), Name="result")]
        public Variable result;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            Transform ref_TransformIn = TransformIn.Value as Transform;

            if (ref_TransformIn == null)
            {
                errorMessage.Value = "Transform Instance is NULL";
                ActivateTrigger("Error");
                return;
            }
            // Find also accepts a slash-separated path such as "Arm/Hand" to go down several
            // levels. When nothing matches, result is null and the normal trigger fires rather
            // than Error.
            result.Value = ref_TransformIn.Find((System.String) nameIn.Value);
            // Written after the lookup, so nameOut and result always come from the same run.
            nameOut.Value = nameIn.Value;
            ActivateTrigger();
        }
    }

    [VisualLogicBlock("forward", "UnityEngine/Transform", ParentName="Transform Get")]
    [VisualLogicBlockDescription("Return forward (Vector3) property of Transform")]
    public class TransformforwardGet : LogicBlock
    {
        [Parameter(VariableType.Input, typeof(UnityEngine.Transform), Name="Transform")]
        public Variable TransformIn;

        [Parameter(VariableType.Output, typeof(UnityEngine.Vector3), Name="forward")]
        public Variable forwardOut;

        [Parameter(VariableType.Output, typeof(System.String), Name="Error Message")]
        public Variable errorMessage;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            UnityEngine.Transform ref_Transform;
            
            
            ref_Transform = TransformIn.Value as UnityEngine.Transform;

            if (ref_Transform == null)
            {
                errorMessage.Value = "Transform is NULL";
                ActivateTrigger("Error");
            }
            else
            {
                // forward is the world-space direction of the local +Z axis as a unit vector. With
                // no rotation it is (0, 0, 1), and after a 90 degree turn about Y it is (1, 0, 0).
                forwardOut.Value = ref_Transform.forward;
                ActivateTrigger();
            }
        }
    }

    [VisualLogicBlock("localPosition", "UnityEngine/Transform", ParentName="Transform Get")]
    [VisualLogicBlockDescription("Return localPosition (Vector3) property of Transform")]
    public class TransformlocalPositionGet : LogicBlock
    {
        [Parameter(VariableType.Input, typeof(UnityEngine.Transform), Name="Transform")]
        public Variable TransformIn;

        [Parameter(VariableType.Output, typeof(UnityEngine.Vector3), Name="localPosition")]
        public Variable localpositionOut;

        [Parameter(VariableType.Output, typeof(System.String), Name="Error Message")]
        public Variable errorMessage;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            UnityEngine.Transform ref_Transform;
            
            
            ref_Transform = TransformIn.Value as UnityEngine.Transform;

            if (ref_Transform == null)
            {
                errorMessage.Value = "Transform is NULL";
                ActivateTrigger("Error");
            }
            else
            {
                // localPosition is relative to the parent; for a Transform with no parent it
                // equals the world position.
                localpositionOut.Value = ref_Transform.localPosition;
                ActivateTrigger();
            }
        }
    }

    /// <summary>
    /// Only the Transform input is guarded. The localPosition input is cast without a check after
    /// the null test has passed.
    /// </summary>
    [VisualLogicBlock("localPosition", "UnityEngine/Transform", ParentName="Transform Set")]
    [VisualLogicBlockDescription("Sets localPosition (Vector3) property of Transform")]
    public class TransformlocalPositionSet : LogicBlock
    {
        [Parameter(VariableType.Input, typeof(UnityEngine.Transform), Name="Transform")]
        public Variable TransformIn;

        [Parameter(VariableType.Input, typeof(UnityEngine.Vector3), Name="localPosition")]
        public Variable localPositionIn;

        [Parameter(VariableType.Output, typeof(UnityEngine.Transform), Name="Transform")]
        public Variable TransformOut;

        [Parameter(VariableType.Output, typeof(System.String), Name="Error Message")]
        public Variable errorMessage;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            UnityEngine.Transform ref_Transform;
            
            
            ref_Transform = TransformIn.Value as UnityEngine.Transform;

            if (ref_Transform == null)
            {
                errorMessage.Value = "Transform is NULL";
                ActivateTrigger("Error");
            }
            else
            {
                // The assignment takes effect at once, so any later block reading this Transform
                // in the same run sees the new position.
                ref_Transform.localPosition = (UnityEngine.Vector3) localPositionIn.Value;

                // The same Transform instance is passed out, not a copy, so chained Set blocks all
                // act on one object.
                TransformOut.Value = ref_Transform;
                ActivateTrigger();
            }
        }
    }

    [VisualLogicBlock("localRotation", "UnityEngine/Transform", ParentName="Transform Get")]
    [VisualLogicBlockDescription("Return localRotation (Quaternion) property of Transform")]
    public class TransformlocalRotationGet : LogicBlock
    {
        [Parameter(VariableType.Input, typeof(UnityEngine.Transform), Name="Transform")]
        public Variable TransformIn;

        [Parameter(VariableType.Output, typeof(UnityEngine.Quaternion), Name="localRotation")]
        public Variable localrotationOut;

        [Parameter(VariableType.Output, typeof(System.String), Name="Error Message")]
        public Variable errorMessage;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            UnityEngine.Transform ref_Transform;
            
            
            ref_Transform = TransformIn.Value as UnityEngine.Transform;

            if (ref_Transform == null)
            {
                errorMessage.Value = "Transform is NULL";
                ActivateTrigger("Error");
            }
            else
            {
                // The quaternion is relative to the parent; identity (0, 0, 0, 1) means no
                // rotation relative to the parent.
                localrotationOut.Value = ref_Transform.localRotation;
                ActivateTrigger();
            }
        }
    }

    [VisualLogicBlock("localRotation", "UnityEngine/Transform", ParentName="Transform Set")]
    [VisualLogicBlockDescription("Sets localRotation (Quaternion) property of Transform")]
    public class TransformlocalRotationSet : LogicBlock
    {
        [Parameter(VariableType.Input, typeof(UnityEngine.Transform), Name="Transform")]
        public Variable TransformIn;

        [Parameter(VariableType.Input, typeof(UnityEngine.Quaternion), Name="localRotation")]
        public Variable localRotationIn;

        [Parameter(VariableType.Output, typeof(UnityEngine.Transform), Name="Transform")]
        public Variable TransformOut;

        [Parameter(VariableType.Output, typeof(System.String), Name="Error Message")]
        public Variable errorMessage;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            UnityEngine.Transform ref_Transform;
            
            
            ref_Transform = TransformIn.Value as UnityEngine.Transform;

            if (ref_Transform == null)
            {
                errorMessage.Value = "Transform is NULL";
                ActivateTrigger("Error");
            }
            else
            {
                // The world rotation becomes the parent's rotation multiplied by this value, so
                // for a root Transform this also sets the world rotation.
                ref_Transform.localRotation = (UnityEngine.Quaternion) localRotationIn.Value;

                // Passed out only after the write, so the next block gets the Transform with its
                // new rotation.
                TransformOut.Value = ref_Transform;
                ActivateTrigger();
            }
        }
    }

    [VisualLogicBlock("localScale", "UnityEngine/Transform", ParentName="Transform Get")]
    [VisualLogicBlockDescription("Return localScale (Vector3) property of Transform")]
    public class TransformlocalScaleGet : LogicBlock
    {
        [Parameter(VariableType.Input, typeof(UnityEngine.Transform), Name="Transform")]
        public Variable TransformIn;

        [Parameter(VariableType.Output, typeof(UnityEngine.Vector3), Name="localScale")]
        public Variable localscaleOut;

        [Parameter(VariableType.Output, typeof(System.String), Name="Error Message")]
        public Variable errorMessage;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            UnityEngine.Transform ref_Transform;
            
            
            ref_Transform = TransformIn.Value as UnityEngine.Transform;

            if (ref_Transform == null)
            {
                errorMessage.Value = "Transform is NULL";
                ActivateTrigger("Error");
            }
            else
            {
                // Only the local factor is read. A child with localScale (1, 1, 1) under a parent
                // scaled by 2 appears twice as large but still reads (1, 1, 1).
                localscaleOut.Value = ref_Transform.localScale;
                ActivateTrigger();
            }
        }
    }

    [VisualLogicBlock("localScale", "UnityEngine/Transform", ParentName="Transform Set")]
    [VisualLogicBlockDescription("Sets localScale (Vector3) property of Transform")]
    public class TransformlocalScaleSet : LogicBlock
    {
        [Parameter(VariableType.Input, typeof(UnityEngine.Transform), Name="Transform")]
        public Variable TransformIn;

        [Parameter(VariableType.Input, typeof(UnityEngine.Vector3), Name="localScale")]
        public Variable localScaleIn;

        [Parameter(VariableType.Output, typeof(UnityEngine.Transform), Name="Transform")]
        public Variable TransformOut;

        [Parameter(VariableType.Output, typeof(System.String), Name="Error Message")]
        public Variable errorMessage;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            UnityEngine.Transform ref_Transform;
            
            
            ref_Transform = TransformIn.Value as UnityEngine.Transform;

            if (ref_Transform == null)
            {
                errorMessage.Value = "Transform is NULL";
                ActivateTrigger("Error");
            }
            else
            {
                // Scale multiplies down the hierarchy, so setting (2, 2, 2) doubles the size of
                // this object and of all its children.
                ref_Transform.localScale = (UnityEngine.Vector3) localScaleIn.Value;

                // Output is set before the trigger fires, so chained blocks receive the scaled
                // Transform.
                TransformOut.Value = ref_Transform;
                ActivateTrigger();
            }
        }
    }
}
