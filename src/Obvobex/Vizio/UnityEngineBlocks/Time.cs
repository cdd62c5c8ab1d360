/*
 * Exposes Unity's Time values as visual logic blocks. The Get blocks have no entry trigger: each
 * output is filled by a handler, named in its ParameterEvents string, at the moment the output is
 * read, so it reflects the current frame. The single Set block works the other way. Entering In
 * writes timeScale and then fires its triggers.
 */
using System;
using Obvobex.Vizio.Runtime;
using Obvobex;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlock("deltaTime", "UnityEngine/Time", ParentName="Time Get")]
    [VisualLogicBlockDescription("Return deltaTime (Single) property of Time")]
    public class TimedeltaTimeGet : LogicBlock
    {
        [Parameter(VariableType.Output, typeof(Single), Name="deltaTime")]
        [ParameterEvents(OnGetValueDelegate = "deltaTimeOut_onGetValue")]
        public Variable deltaTime;

        /// <summary>
        /// Time.deltaTime is scaled by timeScale. At 60 frames per second it is about 0.0167 at
        /// scale 1 and about 0.0083 at scale 0.5.
        /// </summary>
        public void deltaTimeOut_onGetValue(VariableEventArgs args)
        {
            args.variableValue = Time.deltaTime;
        }
    }

    [VisualLogicBlock("fixedDeltaTime", "UnityEngine/Time", ParentName="Time Get")]
    [VisualLogicBlockDescription("Return fixedDeltaTime (Single) property of Time")]
    public class TimefixedDeltaTimeGet : LogicBlock
    {
        [Parameter(VariableType.Output, typeof(Single), Name="fixedDeltaTime")]
        [ParameterEvents(OnGetValueDelegate = "fixedDeltaTimeOut_onGetValue")]
        public Variable fixedDeltaTime;

        public void fixedDeltaTimeOut_onGetValue(VariableEventArgs args)
        {
            // fixedDeltaTime is the interval between physics steps; for example, 0.02 gives 50
            // steps per second.
            args.variableValue = Time.fixedDeltaTime;
        }
    }

    [VisualLogicBlock("smoothDeltaTime", "UnityEngine/Time", ParentName="Time Get")]
    [VisualLogicBlockDescription("Return smoothDeltaTime (Single) property of Time")]
    public class TimesmoothDeltaTimeGet : LogicBlock
    {
        [Parameter(VariableType.Output, typeof(Single), Name="smoothDeltaTime")]
        [ParameterEvents(OnGetValueDelegate = "smoothDeltaTimeOut_onGetValue")]
        public Variable smoothDeltaTime;

        public void smoothDeltaTimeOut_onGetValue(VariableEventArgs args)
        {
            args.variableValue = Time.smoothDeltaTime;
        }
    }

    [VisualLogicBlock("time", "UnityEngine/Time", ParentName="Time Get")]
    [VisualLogicBlockDescription("Return time (Single) property of Time")]
    public class TimetimeGet : LogicBlock
    {
        [Parameter(VariableType.Output, typeof(Single), Name="time")]
        [ParameterEvents(OnGetValueDelegate = "timeOut_onGetValue")]
        public Variable time;

        public void timeOut_onGetValue(VariableEventArgs args)
        {
            // Time.time is the scaled time since startup, so it stops advancing while timeScale is
            // 0.
            args.variableValue = Time.time;
        }
    }

    [VisualLogicBlock("timeScale", "UnityEngine/Time", ParentName="Time Get")]
    [VisualLogicBlockDescription("Return timeScale (Single) property of Time")]
    public class TimetimeScaleGet : LogicBlock
    {
        [Parameter(VariableType.Output, typeof(Single), Name="timeScale")]
        [ParameterEvents(OnGetValueDelegate = "timeScaleOut_onGetValue")]
        public Variable timeScale;

        public void timeScaleOut_onGetValue(VariableEventArgs args)
        {
            args.variableValue = Time.timeScale;
        }
    }

    [VisualLogicBlock("timeScale", "UnityEngine/Time", ParentName="Time Set")]
    [VisualLogicBlockDescription("Sets timeScale (Single) property of Time")]
    public class TimetimeScaleSet : LogicBlock
    {
        [Parameter(VariableType.Input, typeof(Single), Name="timeScale")]
        public Variable timeScale;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger]
        public void In()
        {
            // The input is cast straight to Single with no check, so the graph must supply a
            // float. Setting 0 makes deltaTime 0 and halts time-scaled motion, and 1 restores
            // normal speed.
            Time.timeScale = (Single) timeScale.Value;

            // The triggers fire after the write, so blocks run next already read the new scale.
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }
}
