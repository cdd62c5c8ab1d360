/*
 * Binds a list of configured execute elements to members of a component through reflection and
 * runs them when the action fires. During runtime init, DoReflectionTargetObject first decides
 * what to reflect from TargetObject. DoReflectionComponentObj then builds the hashes table from
 * every method, field and property of reflected_component, keyed by an MD5 string, and copies the
 * matching MethodInfo, FieldInfo or PropertyInfo into each element whose stored hash is found.
 * DoAction passes reflected_component to every element's Action. The element list is kept by the
 * action's compensator.
 */
using System.Collections.Generic;
using System.Reflection;
using ACCESS.Core;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.MonoBehaviours;
using Obvobex.AGUI.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Execute some component methods to change something.
/// </summary>
public class ObvobexGuiActionExecute : ObvobexGUIActionBase
{
    public UnityEngine.Object TargetObject;
    public UnityEngine.Object reflected_component;
    public List<ExecuteElement> ExecuteElements = new List<ExecuteElement>();

    private List<UnityEngine.Object> reflected_components = new List<UnityEngine.Object>();

    private Dictionary<string, object> hashes = new Dictionary<string, object>();

    private void DoReflectionComponentObj()
    {
        hashes.Clear();

        if (reflected_component != null)
        {
            ObjectReflector reflector = ObjectReflector.CreateReflector(reflected_component);

            List<MethodInfo> raw_methods = reflector.GetAllReflectedMethods();
            List<FieldInfo> raw_fields = reflector.GetAllReflectedFields();
            List<PropertyInfo> raw_propertys = reflector.GetAllReflectedProperties();

            // Methods, then fields, then properties go into one table; the first of two members
            // with the same key stays.
            for (int i = 0, cnt = raw_methods.Count; i < cnt; i++)
                AddHash(new FunctionInfo(raw_methods[i]));
            for (int i = 0, cnt = raw_fields.Count; i < cnt; i++)
                AddHash(new VariableInfo(raw_fields[i]));
            for (int i = 0, cnt = raw_propertys.Count; i < cnt; i++)
                AddHash(new VariableInfo(raw_propertys[i]));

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

        if (ExecuteElements.Count < 1)
            UnityEngine.Debug.LogWarning("EXECUTE ACTION: empty variables and functions list! path for handler = " + ACCESS.Editor.Utils.GetScenePath(handler.gameObject), handler.gameObject);
    }

    private void AddHash(object info)
    {
        string key = GetObjectHash(info);

        if (hashes.ContainsKey(key))
            UnityEngine.Debug.LogError("contains key '" + key + "' in hash object table");
        else
            hashes.Add(key, info);
    }

    private void DoReflectionTargetObject()
    {
        if (TargetObject == null)
            return;

        hashes.Clear();

        if (TargetObject is Component)
        {
            reflected_components = new List<Object>() {TargetObject};
            reflected_component = TargetObject;
        }
        else if (TargetObject is GameObject)
        {
            reflected_components = new List<Object>();
            reflected_components.AddRange((TargetObject as GameObject).GetComponents<Component>());
            reflected_components.Add(TargetObject);
        }
    }

    /// <summary>
    /// Variables hash their type name and name, functions their name and argsText.
    /// </summary>
    private string GetObjectHash(object obj)
    {
        if (obj is VariableInfo)
        {
            VariableInfo variableInfo = obj as VariableInfo;
            return MD5Core.GetHashString(variableInfo.VarType.Name + variableInfo.VarName);
        }
        if (obj is FunctionInfo)
        {
            FunctionInfo functionInfo = obj as FunctionInfo;
            return MD5Core.GetHashString(functionInfo.info.Name + functionInfo.argsText);
        }
        return string.Empty;
    }

    public override void InitInRuntime(ObvobexGUIEventHandler handler)
    {
        base.InitInRuntime(handler);

        DoReflectionTargetObject();
        DoReflectionComponentObj();
    }

    public override void DoAction(params object[] data)
    {
        if (reflected_component != null)
        {
            for (int i = 0, cnt = ExecuteElements.Count; i < cnt; i++)
            {
                if (ExecuteElements[i] != null)
                    ExecuteElements[i].Action(reflected_component);
            }
        }
    }
}
