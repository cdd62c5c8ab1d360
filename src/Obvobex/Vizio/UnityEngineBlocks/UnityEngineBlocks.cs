/*
 * Wraps Unity engine calls as visual logic blocks, one class per call, each tied to an editor
 * category by its VisualLogicBlock attribute and described by its description text. Action blocks
 * expose an In entry trigger. In unboxes the input Variables, calls the Unity API, stores any
 * result, copies each input to the output of the same name, and then fires triggers. Boolean query
 * blocks branch between an unnamed trigger call and the FALSE trigger, while the others fire an
 * unnamed trigger and then their custom triggers. Property blocks have no entry trigger and fill
 * their output only when the runtime asks for its value through a getter method named in
 * ParameterEvents.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// Checks whether a key, given as a KeyCode, is held down during the current frame and branches
    /// the flow on the answer.
    /// </summary>
    [VisualLogicBlock("GetKey", "UnityEngine/Input", ParentName = "Input Do")]
    [VisualLogicBlockDescription(@"Input.GetKey()

Input parameters:
 - key (KeyCode)

Output parameters:
 - key (KeyCode)
 - result (Boolean)
")]
    public class InputGetKeyDo1 : LogicBlock
    {
        /// <summary>
        /// The input and output slots share the Name key, and their VariableType is what tells the
        /// two apart.
        /// </summary>
        [ParameterAttribute(VariableType.Input, typeof(KeyCode), Name = "key")]
        public Variable keyIn;

        [ParameterAttribute(VariableType.Output, typeof(KeyCode), Name = "key")]
        public Variable keyOut;

        [ParameterAttribute(VariableType.Output, typeof(Boolean), Name = "result")]
        public Variable result;

        /// <summary>
        /// Registers both branch names up front; In later fires FALSE by name, so that string must
        /// stay in step with the one registered here.
        /// </summary>
        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("TRUE");
            RegisterOutputTrigger("FALSE");
        }

        [EntryTrigger]
        public void In()
        {
            // The stored value is unboxed as Int32 and then converted to KeyCode, so the variable
            // must box an int or an int-backed enum such as KeyCode; a boxed float or string
            // throws InvalidCastException here.
            result.Value = Input.GetKey((KeyCode)(Int32)keyIn.Value);
            // The passthrough is written before any trigger fires, so whatever the trigger starts
            // can already read the key back out.
            keyOut.Value = keyIn.Value;
            // Branches on the boxed value just stored in result, so the path taken always matches
            // what downstream blocks will read from result.
            if ((Boolean)result.Value)
            {
                // In the true case the trigger is called without a name, while the false case
                // below passes FALSE explicitly.
                ActivateTrigger();
            }
            else
            {
                ActivateTrigger("FALSE");
            }
        }
    }

    /// <summary>
    /// Same branching as the KeyCode variant, except the key is named by its Unity key string, such
    /// as space or a, and the answer is true only in the frame the key goes down.
    /// </summary>
    [VisualLogicBlockDescription(@"Input.GetKeyDown()

Input parameters:
 - name (String)

Output parameters:
 - name (String)
 - result (Boolean)
")]
    [VisualLogicBlock("GetKeyDown", "UnityEngine/Input", ParentName = "Input Do")]
    public class InputGetKeyDownDo : LogicBlock
    {
        [ParameterAttribute(VariableType.Input, typeof(String), Name = "name")]
        public Variable nameIn;

        [ParameterAttribute(VariableType.Output, typeof(String), Name = "name")]
        public Variable nameOut;

        [ParameterAttribute(VariableType.Output, typeof(Boolean), Name = "result")]
        public Variable result;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("TRUE");
            RegisterOutputTrigger("FALSE");
        }

        [EntryTrigger]
        public void In()
        {
            // Unity throws ArgumentException for a key name it does not recognise, so a misspelled
            // name stops In before either trigger fires.
            result.Value = Input.GetKeyDown((String)nameIn.Value);
            nameOut.Value = nameIn.Value;
            if ((Boolean)result.Value)
            {
                ActivateTrigger();
            }
            else
            {
                ActivateTrigger("FALSE");
            }
        }
    }

    /// <summary>
    /// KeyCode form of the key-down check: result is true only on the single frame the key is
    /// pressed, so holding the key yields TRUE once and FALSE on every later frame.
    /// </summary>
    [VisualLogicBlockDescription(@"Input.GetKeyDown()

Input parameters:
 - key (KeyCode)

Output parameters:
 - key (KeyCode)
 - result (Boolean)
")]
    [VisualLogicBlock("GetKeyDown", "UnityEngine/Input", ParentName = "Input Do")]
    public class InputGetKeyDownDo1 : LogicBlock
    {
        [ParameterAttribute(VariableType.Input, typeof(KeyCode), Name = "key")]
        public Variable keyIn;

        [ParameterAttribute(VariableType.Output, typeof(KeyCode), Name = "key")]
        public Variable keyOut;

        [ParameterAttribute(VariableType.Output, typeof(Boolean), Name = "result")]
        public Variable result;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("TRUE");
            RegisterOutputTrigger("FALSE");
        }

        [EntryTrigger]
        public void In()
        {
            // Follows the same Int32-then-KeyCode unboxing rule as the held-key block.
            result.Value = Input.GetKeyDown((KeyCode)(Int32)keyIn.Value);
            keyOut.Value = keyIn.Value;
            if ((Boolean)result.Value)
            {
                ActivateTrigger();
            }
            else
            {
                ActivateTrigger("FALSE");
            }
        }
    }

    /// <summary>
    /// Mirror of the key-down block for release: the result is true only on the frame the key comes
    /// back up.
    /// </summary>
    [VisualLogicBlockDescription(@"Input.GetKeyUp()

Input parameters:
 - key (KeyCode)

Output parameters:
 - key (KeyCode)
 - result (Boolean)
")]
    [VisualLogicBlock("GetKeyUp", "UnityEngine/Input", ParentName = "Input Do")]
    public class InputGetKeyUpDo1 : LogicBlock
    {
        [ParameterAttribute(VariableType.Input, typeof(KeyCode), Name = "key")]
        public Variable keyIn;

        [ParameterAttribute(VariableType.Output, typeof(KeyCode), Name = "key")]
        public Variable keyOut;

        [ParameterAttribute(VariableType.Output, typeof(Boolean), Name = "result")]
        public Variable result;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("TRUE");
            RegisterOutputTrigger("FALSE");
        }

        [EntryTrigger]
        public void In()
        {
            result.Value = Input.GetKeyUp((KeyCode)(Int32)keyIn.Value);
            keyOut.Value = keyIn.Value;
            if ((Boolean)result.Value)
            {
                ActivateTrigger();
            }
            else
            {
                ActivateTrigger("FALSE");
            }
        }
    }

    /// <summary>
    /// Branches on whether a mouse button is held, with buttons numbered 0 for primary, 1 for
    /// secondary and 2 for middle.
    /// </summary>
    [VisualLogicBlockDescription(@"Input.GetMouseButton()

Input parameters:
 - button (Int32)

Output parameters:
 - button (Int32)
 - result (Boolean)
")]
    [VisualLogicBlock("GetMouseButton", "UnityEngine/Input", ParentName = "Input Do")]
    public class InputGetMouseButtonDo : LogicBlock
    {
        [ParameterAttribute(VariableType.Input, typeof(Int32), Name = "button")]
        public Variable buttonIn;

        [ParameterAttribute(VariableType.Output, typeof(Int32), Name = "button")]
        public Variable buttonOut;

        [ParameterAttribute(VariableType.Output, typeof(Boolean), Name = "result")]
        public Variable result;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("TRUE");
            RegisterOutputTrigger("FALSE");
        }

        [EntryTrigger]
        public void In()
        {
            // The (Int32) unboxing needs an exactly boxed int, so a boxed float from a numeric
            // field throws InvalidCastException before Unity is called.
            result.Value = Input.GetMouseButton((Int32)buttonIn.Value);
            buttonOut.Value = buttonIn.Value;
            if ((Boolean)result.Value)
            {
                ActivateTrigger();
            }
            else
            {
                ActivateTrigger("FALSE");
            }
        }
    }

    /// <summary>
    /// True only on the frame the button goes down, so a press held for ten frames fires TRUE on
    /// the first frame and FALSE on the other nine.
    /// </summary>
    [VisualLogicBlockDescription(@"Input.GetMouseButtonDown()

Input parameters:
 - button (Int32)

Output parameters:
 - button (Int32)
 - result (Boolean)
")]
    [VisualLogicBlock("GetMouseButtonDown", "UnityEngine/Input", ParentName = "Input Do")]
    public class InputGetMouseButtonDownDo : LogicBlock
    {
        [ParameterAttribute(VariableType.Input, typeof(Int32), Name = "button")]
        public Variable buttonIn;

        [ParameterAttribute(VariableType.Output, typeof(Int32), Name = "button")]
        public Variable buttonOut;

        [ParameterAttribute(VariableType.Output, typeof(Boolean), Name = "result")]
        public Variable result;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("TRUE");
            RegisterOutputTrigger("FALSE");
        }

        [EntryTrigger]
        public void In()
        {
            result.Value = Input.GetMouseButtonDown((Int32)buttonIn.Value);
            buttonOut.Value = buttonIn.Value;
            if ((Boolean)result.Value)
            {
                ActivateTrigger();
            }
            else
            {
                ActivateTrigger("FALSE");
            }
        }
    }

    /// <summary>
    /// True only on the frame the button is released, and FALSE while it is held or idle.
    /// </summary>
    [VisualLogicBlockDescription(@"Input.GetMouseButtonUp()

Input parameters:
 - button (Int32)

Output parameters:
 - button (Int32)
 - result (Boolean)
")]
    [VisualLogicBlock("GetMouseButtonUp", "UnityEngine/Input", ParentName = "Input Do")]
    public class InputGetMouseButtonUpDo : LogicBlock
    {
        [ParameterAttribute(VariableType.Input, typeof(Int32), Name = "button")]
        public Variable buttonIn;

        [ParameterAttribute(VariableType.Output, typeof(Int32), Name = "button")]
        public Variable buttonOut;

        [ParameterAttribute(VariableType.Output, typeof(Boolean), Name = "result")]
        public Variable result;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("TRUE");
            RegisterOutputTrigger("FALSE");
        }

        [EntryTrigger]
        public void In()
        {
            result.Value = Input.GetMouseButtonUp((Int32)buttonIn.Value);
            buttonOut.Value = buttonIn.Value;
            if ((Boolean)result.Value)
            {
                ActivateTrigger();
            }
            else
            {
                ActivateTrigger("FALSE");
            }
        }
    }

    /// <summary>
    /// Reads one active touch by index and continues down a single path, because a Touch is data
    /// rather than a yes or no answer.
    /// </summary>
    [VisualLogicBlock("GetTouch", "UnityEngine/Input", ParentName = "Input Do")]
    [VisualLogicBlockDescription(@"Input.GetTouch()

Input parameters:
 - index (Int32)

Output parameters:
 - index (Int32)
 - result (Touch)
")]
    public class InputGetTouchDo : LogicBlock
    {
        [ParameterAttribute(VariableType.Input, typeof(Int32), Name = "index")]
        public Variable indexIn;

        [ParameterAttribute(VariableType.Output, typeof(Int32), Name = "index")]
        public Variable indexOut;

        [ParameterAttribute(VariableType.Output, typeof(Touch), Name = "result")]
        public Variable result;

        public override void OnInitializeDefaultData()
        {
            // Only Exit is registered here, unlike the TRUE and FALSE pair of the query blocks.
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger]
        public void In()
        {
            // The index must lie in 0 to touchCount minus one. With two fingers down, 0 and 1 are
            // valid, and 2 makes Unity throw, so no trigger fires. Touch is a struct, so result
            // holds a boxed copy of this frame's state.
            result.Value = Input.GetTouch((Int32)indexIn.Value);
            indexOut.Value = indexIn.Value;
            // The unnamed trigger fires first and the custom triggers fire after it, with every
            // output already set.
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        /// <summary>
        /// Every block here that calls ActivateCustomTriggers in In also returns true from this
        /// override, so the two go together when adding a block of this shape.
        /// </summary>
        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }

    /// <summary>
    /// Getter block with no entry trigger and no registered triggers; its single output is computed
    /// on demand.
    /// </summary>
    [VisualLogicBlock("mousePosition", "UnityEngine/Input", ParentName = "Input Get")]
    [VisualLogicBlockDescription("Return mousePosition (Vector3) property of Input")]
    public class InputmousePositionGet : LogicBlock
    {
        [ParameterAttribute(VariableType.Output, typeof(Vector3), Name = "mousePosition")]
        [ParameterEvents(OnGetValueDelegate = "mousePositionOut_onGetValue")]
        public Variable mousePosition;

        /// <summary>
        /// Runs each time the output is read and is linked by the method name given in
        /// ParameterEvents, so renaming the method means updating that string too. The value is the
        /// pointer position in pixels, with z always 0.
        /// </summary>
        public void mousePositionOut_onGetValue(VariableEventArgs args)
        {
            args.variableValue = Input.mousePosition;
        }
    }

    [VisualLogicBlock("touchCount", "UnityEngine/Input", ParentName = "Input Get")]
    [VisualLogicBlockDescription("Return touchCount (Int32) property of Input")]
    public class InputtouchCountGet : LogicBlock
    {
        [ParameterAttribute(VariableType.Output, typeof(Int32), Name = "touchCount")]
        [ParameterEvents(OnGetValueDelegate = "touchCountOut_onGetValue")]
        public Variable touchCount;

        /// <summary>
        /// Supplies the number of touches this frame, which is also the bound for the GetTouch
        /// index: valid indices run from 0 to this value minus one.
        /// </summary>
        public void touchCountOut_onGetValue(VariableEventArgs args)
        {
            args.variableValue = Input.touchCount;
        }
    }

    [VisualLogicBlock("touches", "UnityEngine/Input", ParentName = "Input Get")]
    [VisualLogicBlockDescription("Return touches (Touch[]) property of Input")]
    public class InputtouchesGet : LogicBlock
    {
        [ParameterAttribute(VariableType.Output, typeof(Touch[]), Name = "touches")]
        [ParameterEvents(OnGetValueDelegate = "touchesOut_onGetValue")]
        public Variable touches;

        /// <summary>
        /// Each read yields a fresh array of Touch copies for the current frame, so a stored array
        /// does not follow later finger movement.
        /// </summary>
        public void touchesOut_onGetValue(VariableEventArgs args)
        {
            args.variableValue = Input.touches;
        }
    }

    [VisualLogicBlockDescription("Return generation (iPhoneGeneration) property of iPhone")]
    [VisualLogicBlock("generation", "UnityEngine/iPhone", ParentName = "iPhone Get")]
    public class iPhonegenerationGet : LogicBlock
    {
        [ParameterAttribute(VariableType.Output, typeof(iPhoneGeneration), Name = "generation")]
        [ParameterEvents(OnGetValueDelegate = "generationOut_onGetValue")]
        public Variable generation;

        public void generationOut_onGetValue(VariableEventArgs args)
        {
        }
    }

    /// <summary>
    /// Limits value to the closed range from min to max: value 5 with min 0 and max 3 gives 3, and
    /// value -1 gives 0.
    /// </summary>
    [VisualLogicBlock("Clamp", "Math", ParentName = "Mathf Do")]
    [VisualLogicBlockDescription(@"Mathf.Clamp()

Input parameters:
 - value (Single)
 - min (Single)
 - max (Single)

Output parameters:
 - value (Single)
 - min (Single)
 - max (Single)
 - result (Single)
")]
    public class MathfClampDo : LogicBlock
    {
        [ParameterAttribute(VariableType.Input, typeof(Single), Name = "value")]
        public Variable valueIn;

        [ParameterAttribute(VariableType.Output, typeof(Single), Name = "value")]
        public Variable valueOut;

        [ParameterAttribute(VariableType.Input, typeof(Single), Name = "min")]
        public Variable minIn;

        [ParameterAttribute(VariableType.Output, typeof(Single), Name = "min")]
        public Variable minOut;

        [ParameterAttribute(VariableType.Input, typeof(Single), Name = "max")]
        public Variable maxIn;

        [ParameterAttribute(VariableType.Output, typeof(Single), Name = "max")]
        public Variable maxOut;

        [ParameterAttribute(VariableType.Output, typeof(Single), Name = "result")]
        public Variable result;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger]
        public void In()
        {
            // All three inputs must box floats exactly; a boxed int or double fails the (Single)
            // unboxing with InvalidCastException.
            result.Value = Mathf.Clamp((Single)valueIn.Value, (Single)minIn.Value, (Single)maxIn.Value);
            // The operands are echoed unchanged so that later blocks can read them next to the
            // result.
            valueOut.Value = valueIn.Value;
            minOut.Value = minIn.Value;
            maxOut.Value = maxIn.Value;
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }

    /// <summary>
    /// Blends linearly from from toward to by t, with t clamped to the range 0 to 1. From 0, to 10
    /// and t 0.25 give 2.5, while t 1.5 gives 10 rather than 15.
    /// </summary>
    [VisualLogicBlock("Lerp", "Math", ParentName = "Mathf Do")]
    [VisualLogicBlockDescription(@"Mathf.Lerp()

Input parameters:
 - from (Single)
 - to (Single)
 - t (Single)

Output parameters:
 - from (Single)
 - to (Single)
 - t (Single)
 - result (Single)
")]
    public class MathfLerpDo : LogicBlock
    {
        [ParameterAttribute(VariableType.Input, typeof(Single), Name = "from")]
        public Variable fromIn;

        [ParameterAttribute(VariableType.Output, typeof(Single), Name = "from")]
        public Variable fromOut;

        [ParameterAttribute(VariableType.Input, typeof(Single), Name = "to")]
        public Variable toIn;

        [ParameterAttribute(VariableType.Output, typeof(Single), Name = "to")]
        public Variable toOut;

        [ParameterAttribute(VariableType.Input, typeof(Single), Name = "t")]
        public Variable tIn;

        [ParameterAttribute(VariableType.Output, typeof(Single), Name = "t")]
        public Variable tOut;

        [ParameterAttribute(VariableType.Output, typeof(Single), Name = "result")]
        public Variable result;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger]
        public void In()
        {
            result.Value = Mathf.Lerp((Single)fromIn.Value, (Single)toIn.Value, (Single)tIn.Value);
            fromOut.Value = fromIn.Value;
            toOut.Value = toIn.Value;
            tOut.Value = tIn.Value;
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }

    /// <summary>
    /// Rounds to the nearest whole number and sends halves to the even neighbour: 2.5 gives 2, 3.5
    /// gives 4, and -2.5 gives -2.
    /// </summary>
    [VisualLogicBlock("RoundToInt", "Math", ParentName = "Mathf Do")]
    [VisualLogicBlockDescription(@"Mathf.RoundToInt()

Input parameters:
 - f (Single)

Output parameters:
 - f (Single)
 - result (Int32)
")]
    public class MathfRoundToIntDo : LogicBlock
    {
        [ParameterAttribute(VariableType.Input, typeof(Single), Name = "f")]
        public Variable fIn;

        [ParameterAttribute(VariableType.Output, typeof(Single), Name = "f")]
        public Variable fOut;

        [ParameterAttribute(VariableType.Output, typeof(Int32), Name = "result")]
        public Variable result;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger]
        public void In()
        {
            // The type changes here: f stays a float while result is an Int32, so consumers of
            // result need an int slot.
            result.Value = Mathf.RoundToInt((Single)fIn.Value);
            fOut.Value = fIn.Value;
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }

    /// <summary>
    /// Returns 1 or -1 as a float, and zero counts as positive: f of 0 yields 1 and f of -0.2
    /// yields -1.
    /// </summary>
    [VisualLogicBlockDescription(@"Mathf.Sign()

Input parameters:
 - f (Single)

Output parameters:
 - f (Single)
 - result (Single)
")]
    [VisualLogicBlock("Sign", "Math", ParentName = "Mathf Do")]
    public class MathfSignDo : LogicBlock
    {
        [ParameterAttribute(VariableType.Input, typeof(Single), Name = "f")]
        public Variable fIn;

        [ParameterAttribute(VariableType.Output, typeof(Single), Name = "f")]
        public Variable fOut;

        [ParameterAttribute(VariableType.Output, typeof(Single), Name = "result")]
        public Variable result;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger]
        public void In()
        {
            result.Value = Mathf.Sign((Single)fIn.Value);
            fOut.Value = fIn.Value;
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }

    /// <summary>
    /// Schedules an object's destruction after t seconds: t of 2 removes it two seconds later, and
    /// t of 0 removes it later in the current frame.
    /// </summary>
    [VisualLogicBlockDescription(@"Object.Destroy()

Input parameters:
 - obj (Object)
 - t (Single)

Output parameters:
 - obj (Object)
 - t (Single)
")]
    [VisualLogicBlock("Destroy", "UnityEngine/Object", ParentName = "Object Do")]
    public class ObjectDestroyDo : LogicBlock
    {
        public Variable objIn;

        public Variable objOut;

        [ParameterAttribute(VariableType.Input, typeof(Single), Name = "t")]
        public Variable tIn;

        [ParameterAttribute(VariableType.Output, typeof(Single), Name = "t")]
        public Variable tOut;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger]
        public void In()
        {
            // Destroy defers the removal, so objOut still receives the live object. Once Unity
            // destroys it, Unity's overloaded equality reports the reference as null.
            UnityEngine.Object.Destroy((UnityEngine.Object)objIn.Value, (Single)tIn.Value);
            objOut.Value = objIn.Value;
            tOut.Value = tIn.Value;
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }

    /// <summary>
    /// Same as the delayed Destroy block but with no delay input, so destruction happens later in
    /// the current frame.
    /// </summary>
    [VisualLogicBlockDescription(@"Object.Destroy()

Input parameters:
 - obj (Object)

Output parameters:
 - obj (Object)
")]
    [VisualLogicBlock("Destroy", "UnityEngine/Object", ParentName = "Object Do")]
    public class ObjectDestroyDo1 : LogicBlock
    {
        public Variable objIn;

        public Variable objOut;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger]
        public void In()
        {
            UnityEngine.Object.Destroy((UnityEngine.Object)objIn.Value);
            objOut.Value = objIn.Value;
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }

    /// <summary>
    /// Destroys the object at once instead of deferring. allowDestroyingAssets must be true for
    /// Unity to destroy asset objects; otherwise assets are left in place.
    /// </summary>
    [VisualLogicBlock("DestroyImmediate", "UnityEngine/Object", ParentName = "Object Do")]
    [VisualLogicBlockDescription(@"Object.DestroyImmediate()

Input parameters:
 - obj (Object)
 - allowDestroyingAssets (Boolean)

Output parameters:
 - obj (Object)
 - allowDestroyingAssets (Boolean)
")]
    public class ObjectDestroyImmediateDo : LogicBlock
    {
        public Variable objIn;

        public Variable objOut;

        [ParameterAttribute(VariableType.Input, typeof(Boolean), Name = "allowDestroyingAssets")]
        public Variable allowDestroyingAssetsIn;

        [ParameterAttribute(VariableType.Output, typeof(Boolean), Name = "allowDestroyingAssets")]
        public Variable allowDestroyingAssetsOut;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger]
        public void In()
        {
            // By the time the next lines run the object is already gone, so objOut carries a
            // reference that compares equal to null under Unity's equality operator.
            UnityEngine.Object.DestroyImmediate((UnityEngine.Object)objIn.Value, (Boolean)allowDestroyingAssetsIn.Value);
            objOut.Value = objIn.Value;
            allowDestroyingAssetsOut.Value = allowDestroyingAssetsIn.Value;
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }
}
