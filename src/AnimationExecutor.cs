/*
 * Stores the settings for an action that drives one Unity Animation component, and DoAction
 * replays them. Each itemTable entry picks one Animation member by a numeric key. Its itemNumber
 * points at a row in one of the typed lists below whose uin equals that number. DoAction walks
 * itemTable in list order and uses only the first matching row for each entry. Property rows are
 * assigned to targetAnimation. Argument rows are passed to the matching Animation method, and that
 * method's return value is dropped.
 */
using UnityEngine;
using NodeCanvas.Variables;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using ACCESS;

[System.Serializable]
[ACCESS.Attributes.Group("Animation")]
public partial class AnimationExecutor : ACCESS.Action.AccessActionBase
{
    #region AnimationExecutor
    /// <summary>
    /// One step of the action. Both keys are plain ints, so a step does nothing and raises no error
    /// if its itemNameUin matches no case in DoAction or its itemNumber matches no row's uin.
    /// </summary>
    [System.Serializable]
    private class ItemTable
    {
        /// <summary>
        /// Selects the member. DoAction switches on this value inside either the method branch or
        /// the property branch.
        /// </summary>
        public int itemNameUin;
        /// <summary>
        /// Join key into the list that itemNameUin selects, compared with that list's uin fields.
        /// For example, a two-argument CrossFade step with itemNumber 5 finds the first row in
        /// MethodArgumentStringanimationFloatfadeLengthItems whose uin is 5. It then calls
        /// CrossFade with that row's animation and fadeLength.
        /// </summary>
        public int itemNumber;
        /// <summary>
        /// When method is true, DoAction uses its method switch; when false, it uses its property
        /// switch. A key placed under the wrong flag matches no case and is skipped.
        /// </summary>
        public bool method, opened;
    }
    [UnityEngine.SerializeField]
    private UnityEngine.Animation targetAnimation;
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<ItemTable> itemTable = new System.Collections.Generic.List<ItemTable>();
    #region UINTable
    /// <summary>
    /// Holds 24 member keys, one for each case label in DoAction's two switches: 17 method cases
    /// and 7 property cases.
    /// </summary>
    int[] ObjectUins = new int[] { 
     488487207,1833442236,1283976420,-1643776482,-235534990,1442042117,-324044266,1222163956,1224006077,-1183180806,340596322,1645277615,
     -1267595847,1307693334,1438555661,1542766024,-2136608497,-1100932935,-198766685,-132634690,1790516659,-328993275,-850919343,
     -1157514894    };
    #endregion
    #region VarClass
    /// <summary>
    /// Value row for a property step. Like the other rows below, it pairs a uin hidden in the
    /// Inspector with the value DoAction assigns to the property of the same name on
    /// targetAnimation.
    /// </summary>
    [System.Serializable]
    private class VariableDataBoolanimatePhysics
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public bool animatePhysics;
    }
    /// <summary>
    /// Serialized with the action. If two rows share a uin, DoAction only ever reads the earlier
    /// one.
    /// </summary>
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<VariableDataBoolanimatePhysics> VariableDataBoolanimatePhysicsItems = new System.Collections.Generic.List<VariableDataBoolanimatePhysics>();
    [System.Serializable]
    private class VariableDataAnimationClipclip
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public UnityEngine.AnimationClip clip;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<VariableDataAnimationClipclip> VariableDataAnimationClipclipItems = new System.Collections.Generic.List<VariableDataAnimationClipclip>();
    [System.Serializable]
    private class VariableDataAnimationCullingTypecullingType
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public UnityEngine.AnimationCullingType cullingType;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<VariableDataAnimationCullingTypecullingType> VariableDataAnimationCullingTypecullingTypeItems = new System.Collections.Generic.List<VariableDataAnimationCullingTypecullingType>();
    /// <summary>
    /// DoAction writes this value through a cast to UnityEngine.Behaviour, so it sets the
    /// component's inherited enabled flag.
    /// </summary>
    [System.Serializable]
    private class VariableDataBoolenabled
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public bool enabled;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<VariableDataBoolenabled> VariableDataBoolenabledItems = new System.Collections.Generic.List<VariableDataBoolenabled>();
    [System.Serializable]
    private class VariableDataBoundslocalBounds
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public UnityEngine.Bounds localBounds;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<VariableDataBoundslocalBounds> VariableDataBoundslocalBoundsItems = new System.Collections.Generic.List<VariableDataBoundslocalBounds>();
    [System.Serializable]
    private class VariableDataBoolplayAutomatically
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public bool playAutomatically;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<VariableDataBoolplayAutomatically> VariableDataBoolplayAutomaticallyItems = new System.Collections.Generic.List<VariableDataBoolplayAutomatically>();
    [System.Serializable]
    private class VariableDataWrapModewrapMode
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public UnityEngine.WrapMode wrapMode;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<VariableDataWrapModewrapMode> VariableDataWrapModewrapModeItems = new System.Collections.Generic.List<VariableDataWrapModewrapMode>();
    #endregion
    #region ArgClass
    /// <summary>
    /// Row for the argument-free Stop, Rewind and Sample. Only its uin matters: finding a matching
    /// row is what triggers the call.
    /// </summary>
    [System.Serializable]
    private class MethodArgument
    {
        [UnityEngine.HideInInspector]
        public int uin;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<MethodArgument> MethodArgumentItems = new System.Collections.Generic.List<MethodArgument>();
    /// <summary>
    /// Shared by Stop(name) and Rewind(name). The step's itemNameUin decides which of the two
    /// methods receives the row, so one row can serve steps of both kinds.
    /// </summary>
    [System.Serializable]
    private class MethodArgumentStringname
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public string name;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<MethodArgumentStringname> MethodArgumentStringnameItems = new System.Collections.Generic.List<MethodArgumentStringname>();
    [System.Serializable]
    private class MethodArgumentStringanimationFloatfadeLengthPlayModemode
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public string animation;
        public float fadeLength;
        /// <summary>
        /// Passed unchanged as CrossFade's PlayMode argument. It is read only by the three-argument
        /// CrossFade case.
        /// </summary>
        public UnityEngine.PlayMode mode;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<MethodArgumentStringanimationFloatfadeLengthPlayModemode> MethodArgumentStringanimationFloatfadeLengthPlayModemodeItems = new System.Collections.Generic.List<MethodArgumentStringanimationFloatfadeLengthPlayModemode>();
    [System.Serializable]
    private class MethodArgumentStringanimationFloatfadeLength
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public string animation;
        public float fadeLength;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<MethodArgumentStringanimationFloatfadeLength> MethodArgumentStringanimationFloatfadeLengthItems = new System.Collections.Generic.List<MethodArgumentStringanimationFloatfadeLength>();
    /// <summary>
    /// Shared by the single-argument CrossFade and Blend. As with MethodArgumentStringname, the
    /// step's key picks which method uses the row.
    /// </summary>
    [System.Serializable]
    private class MethodArgumentStringanimation
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public string animation;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<MethodArgumentStringanimation> MethodArgumentStringanimationItems = new System.Collections.Generic.List<MethodArgumentStringanimation>();
    /// <summary>
    /// Both floats go to Blend unchanged. Nothing here checks the range of targetWeight or
    /// fadeLength.
    /// </summary>
    [System.Serializable]
    private class MethodArgumentStringanimationFloattargetWeightFloatfadeLength
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public string animation;
        public float targetWeight;
        public float fadeLength;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<MethodArgumentStringanimationFloattargetWeightFloatfadeLength> MethodArgumentStringanimationFloattargetWeightFloatfadeLengthItems = new System.Collections.Generic.List<MethodArgumentStringanimationFloattargetWeightFloatfadeLength>();
    [System.Serializable]
    private class MethodArgumentStringanimationFloattargetWeight
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public string animation;
        public float targetWeight;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<MethodArgumentStringanimationFloattargetWeight> MethodArgumentStringanimationFloattargetWeightItems = new System.Collections.Generic.List<MethodArgumentStringanimationFloattargetWeight>();
    /// <summary>
    /// Used by the two-argument AddClip, which registers clip under newName.
    /// </summary>
    [System.Serializable]
    private class MethodArgumentAnimationClipclipStringnewName
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public UnityEngine.AnimationClip clip;
        public string newName;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<MethodArgumentAnimationClipclipStringnewName> MethodArgumentAnimationClipclipStringnewNameItems = new System.Collections.Generic.List<MethodArgumentAnimationClipclipStringnewName>();
    /// <summary>
    /// Used by the five-argument AddClip. firstFrame, lastFrame and addLoopFrame are passed through
    /// without any check of the frame range.
    /// </summary>
    [System.Serializable]
    private class MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameBooladdLoopFrame
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public UnityEngine.AnimationClip clip;
        public string newName;
        public int firstFrame;
        public int lastFrame;
        public bool addLoopFrame;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameBooladdLoopFrame> MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameBooladdLoopFrameItems = new System.Collections.Generic.List<MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameBooladdLoopFrame>();
    /// <summary>
    /// Used by the four-argument AddClip. It has the same fields as the five-argument row but no
    /// loop flag.
    /// </summary>
    [System.Serializable]
    private class MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrame
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public UnityEngine.AnimationClip clip;
        public string newName;
        public int firstFrame;
        public int lastFrame;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrame> MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameItems = new System.Collections.Generic.List<MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrame>();
    /// <summary>
    /// Used by RemoveClip when the clip is given by reference. The by-name overload reads
    /// MethodArgumentStringclipName rows instead.
    /// </summary>
    [System.Serializable]
    private class MethodArgumentAnimationClipclip
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public UnityEngine.AnimationClip clip;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<MethodArgumentAnimationClipclip> MethodArgumentAnimationClipclipItems = new System.Collections.Generic.List<MethodArgumentAnimationClipclip>();
    [System.Serializable]
    private class MethodArgumentStringclipName
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public string clipName;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<MethodArgumentStringclipName> MethodArgumentStringclipNameItems = new System.Collections.Generic.List<MethodArgumentStringclipName>();
    /// <summary>
    /// Used by SyncLayer, which receives layer unchanged.
    /// </summary>
    [System.Serializable]
    private class MethodArgumentIntlayer
    {
        [UnityEngine.HideInInspector]
        public int uin;
        public int layer;
    }
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<MethodArgumentIntlayer> MethodArgumentIntlayerItems = new System.Collections.Generic.List<MethodArgumentIntlayer>();
    #endregion
    #endregion
}
