/*
 * Binds a list of configured execute elements to members of a component through reflection and
 * runs them when the action fires. During runtime init, DoReflectionTargetObject first decides
 * what to reflect from TargetObject. DoReflectionComponentObj then builds the hashes table from
 * every method, field and property of reflected_component, keyed by an MD5 string, and copies the
 * matching MethodInfo, FieldInfo or PropertyInfo into each element whose stored hash is found.
 * DoAction passes reflected_component to every element's Action. Serialize and Deserialize move
 * the element list to and from a Base64 string held in executeElemData.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ACCESS.Action;
using ACCESS.Editor;
using ACCESS.Message;
using Obvobex.AGUI.Reflection;
using ACCESS.Serialization;
using ACCESS.Core;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Execute some component methods to change something.
/// </summary>
public class AccessActionExecute : AccessActionBase
{
    /// <summary>
    /// Object chosen for reflection. When it is a Component, runtime init also makes it
    /// reflected_component; when it is a GameObject, only reflected_components is filled.
    /// </summary>
    public UnityEngine.Object TargetObject;
    /// <summary>
    /// Component whose members are reflected and on which DoAction runs the elements; while it is
    /// null, DoAction does nothing and no element gets bound.
    /// </summary>
    public UnityEngine.Object reflected_component;

    /// <summary>
    /// DoAction runs the elements in list order; null entries are skipped both when binding and
    /// when running.
    /// </summary>
    public List<ExecuteElement> ExecuteElements = new List<ExecuteElement>();

    /// <summary>
    /// Base64 text of ExecuteElements, written by Serialize and read back by Deserialize; an empty
    /// string reads back as an empty list.
    /// </summary>
    [SerializeField]
    private string executeElemData = string.Empty;

    /// <summary>
    /// For a GameObject target, holds all its components followed by the GameObject itself; for a
    /// Component target, holds just that component.
    /// </summary>
    private List<UnityEngine.Object> reflected_components = new List<UnityEngine.Object>();

    /// <summary>
    /// Maps the MD5 key of each reflected member to its FunctionInfo or VariableInfo.
    /// </summary>
    private Dictionary<string, object> hashes = new Dictionary<string, object>();

    /// <summary>
    /// Initializes the reflected objects.
    /// </summary>
    private void DoReflectionComponentObj()
    {
        // Starts empty on each call, so members of a previously reflected component cannot bind to
        // elements.
        hashes.Clear();

        if (reflected_component != null)
        {
            ObjectReflector reflector = ObjectReflector.CreateReflector(reflected_component);

            List<MethodInfo> raw_methods = reflector.GetAllReflectedMethods();
            List<FieldInfo> raw_fields = reflector.GetAllReflectedFields();
            List<PropertyInfo> raw_propertys = reflector.GetAllReflectedProperties();

            // Methods, then fields, then properties go into one table. When two members produce
            // the same key, the first one added stays and the later one is only logged.
            for (int i = 0, cnt = raw_methods.Count; i < cnt; i++)
            {
                FunctionInfo info = new FunctionInfo(raw_methods[i]);
                string key = GetObjectHash(info);

                if (hashes.ContainsKey(key))
                    UnityEngine.Debug.LogError("contains key '" + key + "' in hash object table");
                else
                    hashes.Add(key, info);
            }

            for (int i = 0, cnt = raw_fields.Count; i < cnt; i++)
            {
                VariableInfo info = new VariableInfo(raw_fields[i]);
                string key = GetObjectHash(info);

                if (hashes.ContainsKey(key))
                    UnityEngine.Debug.LogError("contains key '" + key + "' in hash object table");
                else
                    hashes.Add(key, info);
            }

            for (int i = 0, cnt = raw_propertys.Count; i < cnt; i++)
            {
                VariableInfo info = new VariableInfo(raw_propertys[i]);
                string key = GetObjectHash(info);

                if (hashes.ContainsKey(key))
                    UnityEngine.Debug.LogError("contains key '" + key + "' in hash object table");
                else
                    hashes.Add(key, info);
            }

            // Binds each element by its hash: a function element gets the MethodInfo, and a
            // variable element gets fieldInfo and propertyInfo exactly as the VariableInfo holds
            // them. An element whose hash is not in the table keeps whatever info it already had.
            for (int i = 0, cnt = ExecuteElements.Count; i < cnt; i++)
            {
                if (ExecuteElements[i] != null)
                {
                    ExecuteElementFunction func_exec = ExecuteElements[i] as ExecuteElementFunction;
                    ExecuteElementVariable var_exec = ExecuteElements[i] as ExecuteElementVariable;

                    object info_obj;
                    if (func_exec != null && hashes.TryGetValue(func_exec.hash, out info_obj))
                        func_exec.methodInfo = (info_obj as FunctionInfo).info;

                    object info_obj2;
                    if (var_exec != null && hashes.TryGetValue(var_exec.hash, out info_obj2))
                    {
                        VariableInfo info = info_obj2 as VariableInfo;

                        var_exec.fieldInfo = info.fieldInfo;
                        var_exec.propertyInfo = info.propertyInfo;
                    }
                }
            }
        }

        // Runs even when reflected_component is null. It warns with the scene path of the
        // handler's GameObject, or of this action's own GameObject when there is no handler.
        if (ExecuteElements.Count < 1)
        {
            if (handler != null && handler.gameObject != null)
            {
                string path_handler = Utils.GetScenePath(handler.gameObject);
                UnityEngine.Debug.LogWarning("EXECUTE ACTION: empty variables and functions list! path for handler = " + path_handler, handler.gameObject);
            }
            else
            {
                string path_this = Utils.GetScenePath(gameObject);
                UnityEngine.Debug.LogWarning("EXECUTE ACTION: empty variables and functions list! path for handler = " + path_this, gameObject);
            }
        }
    }

    /// <summary>
    /// Inits TargetObject variable in Initialization method
    /// </summary>
    private void DoReflectionTargetObject()
    {
        // A null TargetObject leaves reflected_component and reflected_components as they were
        // serialized.
        if (TargetObject == null)
            return; 

        ClearSavedUserData();

        if (TargetObject is Component)
        {
            hashes.Clear();
            reflected_components = new List<Object>() {TargetObject};
            reflected_component = TargetObject;
        }
        else if (TargetObject is GameObject)
        {
            hashes.Clear();
            reflected_components = new List<Object>();
            reflected_components.AddRange((TargetObject as GameObject).GetComponents<Component>());
            reflected_components.Add(TargetObject);
        }
    }

    /// <summary>
    /// Clear saved user data
    /// </summary>
    private void ClearSavedUserData()
    {
        hashes.Clear();
    }

    /// <summary>
    /// Gets the object hash.
    /// </summary>
    private string GetObjectHash(object obj)
    {
        // Variables hash the text VarType.Name followed by VarName, and functions hash the method
        // name followed by argsText. For a variable with VarType.Name Single and VarName speed,
        // the hashed text is Singlespeed. Null or any other object yields an empty string.
        if (obj != null)
        {
            if (obj is VariableInfo)
            {
                VariableInfo variableInfo = obj as VariableInfo;
                string s = variableInfo.VarType.Name + variableInfo.VarName;
                return MD5Core.GetHashString(s);
            }
            if (obj is FunctionInfo)
            {
                FunctionInfo functionInfo = obj as FunctionInfo;
                string s = functionInfo.info.Name + functionInfo.argsText;
                return MD5Core.GetHashString(s);
            }
        }
        return string.Empty;
    }

    #region Action base methods

    /// <summary>
    /// Initializes the action in runtime.
    /// </summary>
    /// <param name='handler'>
    /// Event Handler.
    /// </param>
    public override void InitInRuntime(AccessEventHandler handler)
    {
        base.InitInRuntime(handler);

        // Order matters: the target pass sets reflected_component before the component pass reads
        // it.
        DoReflectionTargetObject();
        DoReflectionComponentObj();
    }

    /// <summary>
    /// Does the action logic.
    /// </summary>
    /// <param name='data'>
    /// Data.
    /// </param>
    public override void DoAction(params object[] data)
    {
        // Every element receives the same reflected_component as its target.
        if (reflected_component != null)
        {
            for (int i = 0, cnt = ExecuteElements.Count; i < cnt; i++)
            {
                if (ExecuteElements[i] != null)
                    ExecuteElements[i].Action(reflected_component);
            }
        }
    }

    /// <summary>
    /// Gets the variables count
    /// </summary>
    /// <returns>The variables count.</returns>
    int GetVariablesCount()
    {
        // Counts table entries holding a VariableInfo, that is reflected fields and properties;
        // the table is filled only after runtime init with a component set.
        int count = 0;
        foreach (var kvp in hashes)
        {
            if (kvp.Value is VariableInfo)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Gets the count of exist variable elements
    /// </summary>
    /// <returns>The usage variables count.</returns>
    int GetUsageVariablesCount()
    {
        // Counts variable elements in ExecuteElements, whether or not they were bound.
        int count = 0;
        foreach (var elem in ExecuteElements)
        {
            if (elem is ExecuteElementVariable)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Gets the functions count.
    /// </summary>
    /// <returns>The functions count.</returns>
    int GetFunctionsCount()
    {
        // Counts table entries holding a FunctionInfo, that is reflected methods.
        int count = 0;
        foreach (var kvp in hashes)
        {
            if (kvp.Value is FunctionInfo)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Gets the exist functions count.
    /// </summary>
    /// <returns>The usage functions count.</returns>
    int GetUsageFunctionsCount()
    {
        // Counts function elements in ExecuteElements, whether or not they were bound.
        int count = 0;
        foreach (var elem in ExecuteElements)
        {
            if (elem is ExecuteElementFunction)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Example: asd.Serialize()
    /// </summary>
    public override void Serialize()
    {
        Debug.Log("Serialize");
        // Overwrites the stored string with the current element list.
        executeElemData = SerializeExecute(ExecuteElements);
    }

    /// <summary>
    /// Example: asd.Deserialize()
    /// </summary>
    public override void Deserialize()
    {
        Debug.Log("Deserialize");
        // Replaces the list object itself, so references held to the old list no longer see later
        // changes.
        ExecuteElements = DeserializeExecute(executeElemData);
    }

    #endregion

    #region Serialize / Deserialize variables (functions)

    /// <summary>
    /// Example: string s = SerializeExecute(XZ);
    /// </summary>
    string SerializeExecute(List<ExecuteElement> executeElem)
    {
        using (GObjectWriter2 serializer = new GObjectWriter2(null))
        {
            // Writes the whole list as one object, then Base64-encodes the bytes so they fit in a
            // string field.
            serializer.WriteObject2(executeElem);
            byte[] src_bytes = serializer.ToArray();
            return System.Convert.ToBase64String(src_bytes);
        }
    }

    /// <summary>
    /// Example: List<ExecuteElement> XZ = DeserializeExecute(s)
    /// </summary>
    List<ExecuteElement> DeserializeExecute(string executeElemDat)
    {
        // A null or empty string gives a fresh empty list rather than null.
        if (string.IsNullOrEmpty(executeElemDat))
        {
            Debug.Log("IsNullOrEmpty");
            return new List<ExecuteElement>();
        }

        using (GObjectReader2 deserializer = new GObjectReader2(System.Convert.FromBase64String(executeElemDat)))
        {
            // The result is cast directly, so data that is not a List<ExecuteElement> throws
            // InvalidCastException.
            return (List<ExecuteElement>) deserializer.ReadObject2();
        }
    }

    #endregion
}
