/*
 * Moves a Transform by an x, y, z offset, measured along the axes of another Transform, when the
 * In entry trigger fires. After the move, each input is copied to a matching output so later
 * blocks can reuse the same values, and the moved Transform is published as the result. A missing
 * target stops the block early: it writes an error message and fires the Error trigger instead.
 */
using System;
using UnityEngine;

using System.Xml.Serialization;

using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Transform.Translate()
	/// 
	/// Input parameters:
	///  - Transform Instance (Transform)
	///  - x (Single)
	///  - y (Single)
	///  - z (Single)
	///  - relativeTo (Transform)
	/// 
	/// Output parameters:
	///  - x (Single)
	///  - y (Single)
	///  - z (Single)
	///  - relativeTo (Transform)
	///</summary>
	[VisualLogicBlock ("Translate", "UnityEngine/Transform", ParentName = "Transform Do")]
	[VisualLogicBlockDescription("Transform.Translate()\r\n\r\nInput parameters:\r\n - Transform Instance (Transform)\r\n - x (Single)\r\n - y (Single)\r\n - z (Single)\r\n - relativeTo (Transform)\r\n\r\nOutput parameters:\r\n - x (Single)\r\n - y (Single)\r\n - z (Single)\r\n - relativeTo (Transform)\r\n")]
	public class TransformTranslateDo5 : LogicBlock
	{
        [Parameter(VariableType.Input, typeof(Transform), Name = "Transform Instance")]
        public Variable TransformIn;

        [Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
        public Variable errorMessage;

        [Parameter(VariableType.Input, typeof(float), Name = "x")]
        public Variable xIn;

        [Parameter(VariableType.Output, typeof(float), Name = "x")]
        public Variable xOut;

        [Parameter(VariableType.Input, typeof(float), Name = "y")]
        public Variable yIn;

        [Parameter(VariableType.Output, typeof(float), Name = "y")]
        public Variable yOut;

        [Parameter(VariableType.Input, typeof(float), Name = "z")]
        public Variable zIn;

        [Parameter(VariableType.Output, typeof(float), Name = "z")]
        public Variable zOut;

        [Parameter(VariableType.Input, typeof(Transform), Name = "relativeTo")]
        public Variable relativeToIn;

        [Parameter(VariableType.Output, typeof(Transform), Name = "relativeTo")]
        public Variable relativeToOut;

        [Parameter(VariableType.Output, typeof(Transform), Name = "Transform")]
        public Variable result;

        public override void OnInitializeDefaultData()
        {
            // In ends each call on one of these paths: Error when the target is null, or the
            // no-argument ActivateTrigger otherwise.
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            // The as cast yields null both when the input is empty and when it holds something
            // other than a Transform, so both cases take the error path below.
            Transform THIS = TransformIn.Value as Transform;

            if(THIS == null)
            {
                errorMessage.Value = "Transform Instance is NULL";
                ActivateTrigger("Error");
                // Returning here leaves the outputs and result as they were from any earlier call.
                return;
            }

            // The float casts throw if an offset input is empty or not a float, while a null
            // relativeTo passes through the Transform cast unchanged.
            THIS.Translate( (float)xIn.Value, (float)yIn.Value, (float)zIn.Value, (Transform)relativeToIn.Value );

            // The outputs mirror the inputs only after a successful move, so downstream blocks see
            // the values that were actually applied.
            xOut.Value = xIn.Value;
            yOut.Value = yIn.Value;
            zOut.Value = zIn.Value;
            relativeToOut.Value = relativeToIn.Value;

            result.Value = THIS;
            ActivateTrigger();
        }
	}
}
