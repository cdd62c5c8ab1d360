/*
 * Holds reflection-backed records that either assign a stored value to a field or property, or
 * call a method with stored arguments, on a target object. VariableInfo and FunctionInfo describe
 * the members that can be picked.
 */
using UnityEngine;
using System.Collections.Generic;
using Obvobex.AGUI;
using System;
using Obvobex.AGUI.ScreenData;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Message.BaseTypes;
using Obvobex.AGUI.Serialization;
using Obvobex.AGUI.Action;
using System.Reflection;
using Obvobex.AGUI.Reflection;



[Serializable]
public abstract class ExecuteElement 
{
	public string Name		= null;
	public string hash 		= null;
	public bool showInInspector = true;
	public virtual void Action(object target){}
}

[Serializable]
public class ExecuteElementVariable : ExecuteElement
{
	public object variableValue;	
	public string variableTypeName;
	
	public FieldInfo fieldInfo;
	public PropertyInfo propertyInfo;
	
	public System.Type ArgumentType
	{
		// Type.GetType needs an assembly-qualified name for types outside the calling assembly and
		// the core library, and it returns null when it cannot resolve the name.
		get{return System.Type.GetType (this.variableTypeName);}
	}
	
	public override void Action(object target)
	{
		if(this.fieldInfo!=null)
		{
			// Static fields are written with a null instance and need no target, while instance
			// fields are skipped when target is null.
			if(fieldInfo.IsStatic)
				this.fieldInfo.SetValue(null, this.variableValue);
			else 
				if(target!=null) this.fieldInfo.SetValue(target, this.variableValue);
		}
		
		// Field and property are checked separately, so when both are set the value is written
		// twice.
		if(this.propertyInfo!=null)
		{
			if(target!=null)
				this.propertyInfo.SetValue(target, this.variableValue, null);
		}
	}
}
	
[Serializable]
public class ExecuteElementArgument
{
	public string			argumentName ;
	public string			argumentType ;
	public object			argumentValue;
	
	public System.Type ArgumentType
	{
		get{return System.Type.GetType(this.argumentType);}
	}
}

[Serializable]
public class ExecuteElementFunction : ExecuteElement
{	
	public MethodInfo 					methodInfo;
	public List<ExecuteElementArgument> argumentList = new List<ExecuteElementArgument>();

	
	public override void Action(object target)
	{
		if(this.methodInfo!=null)
		{
			int length = this.argumentList.Count;
			object[] args = new object[length];
			for(int i = 0; i < length; i++)
				args[i] = this.argumentList[i].argumentValue;
			// Arguments are passed in argumentList order and must match the method's parameter
			// list, and static methods ignore target.
			this.methodInfo.Invoke(this.methodInfo.IsStatic?null:target, args);
		}
	}

}

[Serializable]
public class VariableInfo
{
	public FieldInfo 		fieldInfo;
	public PropertyInfo 	propertyInfo;
	public string			VarName;
	public Type				VarType;

	/// <summary>
	/// A null member leaves every field null, while a property or a field fills in the matching
	/// info together with its name and type.
	/// </summary>
	public VariableInfo(MemberInfo memberInfo)
	{
		if(memberInfo!=null)
		{
			if(memberInfo is PropertyInfo)
			{
				propertyInfo   = memberInfo as System.Reflection.PropertyInfo;
				VarName = propertyInfo.Name;
				VarType = propertyInfo.PropertyType;
			}
			
			if(memberInfo is FieldInfo)
			{
				fieldInfo 	   = memberInfo as System.Reflection.FieldInfo;
				VarName = fieldInfo.Name;
				VarType = fieldInfo.FieldType;
			}
				
		}
	}
	
	public bool isField
	{
		get{
			// isField and isProperty are both false when both infos are set or when neither is.
			return this.fieldInfo!=null && this.propertyInfo ==null;
		}
	}
	
	public bool isProperty
	{
		get{
			return this.fieldInfo == null && this.propertyInfo !=null;
		}
	}
}

[Serializable]
public class FunctionInfo
{
	public MethodInfo 	info;
	public string 		argsText;
	
	public FunctionInfo(MethodInfo info)
	{
		this.info 	 = info;
		this.argsText = ObjectReflector.GetArgumentString(info.GetParameters ());
	}
}
