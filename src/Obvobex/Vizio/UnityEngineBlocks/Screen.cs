/*
 * Exposes the screen's pixel height and width as output-only visual logic blocks. Neither block
 * has an entry trigger; each output is filled by its handler whenever the output is read.
 */
using System;
using Obvobex.Vizio.Runtime;
using Obvobex;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlock("height", "UnityEngine/Screen", ParentName="Screen Get")]
    [VisualLogicBlockDescription("Return height (Int32) property of Screen")]
    public class ScreenheightGet : LogicBlock
    {
        [Parameter(VariableType.Output, typeof(Int32), Name="height")]
        [ParameterEvents(OnGetValueDelegate = "heightOut_onGetValue")]
        public Variable height;

        /// <summary>
        /// The ParameterEvents string above names this method, so the two must be renamed together.
        /// Screen is read at each call, so the value follows resolution changes.
        /// </summary>
        public void heightOut_onGetValue(VariableEventArgs args)
        {
            args.variableValue = Screen.height;
        }
    }

    [VisualLogicBlock("width", "UnityEngine/Screen", ParentName="Screen Get")]
    [VisualLogicBlockDescription("Return width (Int32) property of Screen")]
    public class ScreenwidthGet : LogicBlock
    {
        [Parameter(VariableType.Output, typeof(Int32), Name="width")]
        [ParameterEvents(OnGetValueDelegate = "widthOut_onGetValue")]
        public Variable width;

        public void widthOut_onGetValue(VariableEventArgs args)
        {
            args.variableValue = Screen.width;
        }
    }

}
