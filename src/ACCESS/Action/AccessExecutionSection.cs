/*
 * Stores reflected members and values, and applies them to a target object at run time.
 * ExecuteElementVariable writes its stored value through a FieldInfo or a PropertyInfo.
 * ExecuteElementFunction calls a MethodInfo, passing the values of its argument entries in list
 * order. VariableInfo records the name and type of a field or property, and FunctionInfo pairs a
 * method with an argument string built by ObjectReflector.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Reflection;
using System;
using ACCESS.Action;
using Obvobex.AGUI.Reflection;
using ACCESS.Editors;
using ACCESS.Editors.ExecutionSection;
using ACCESS.Extensions;
using ACCESS.Serialization;



namespace ACCESS.Action
{
	public abstract class ExecuteElement
	{
		public string Name;
		public string hash;
		
		public bool showInInspector = true;
		
		public virtual void Action(object target)
		{
			
		}
	}
	
	public class ExecuteElementVariable : ExecuteElement
	{
		public object variableValue;
		public string variableTypeName;
		
		public FieldInfo fieldInfo = null;
		public PropertyInfo propertyInfo = null;
		
		public Type ArgumentType
		{
			get
			{
				// The type is resolved from the stored name on every read. A name that cannot be
				// resolved gives null rather than an exception.
				return Type.GetType(variableTypeName);
			}
		}
		
		public override void Action(object target)
		{
			// A static field is set with a null instance, so it works even without a target.
			// Instance fields and properties are skipped when target is null. If both fieldInfo
			// and propertyInfo are assigned, both are written.
			if (fieldInfo != null)
			{
				if (fieldInfo.IsStatic)
					fieldInfo.SetValue(null, variableValue);
				else if (target != null)
					fieldInfo.SetValue(target, variableValue);
			}
			if (propertyInfo != null)
				if (target != null)
					propertyInfo.SetValue(target, variableValue, null);
		}
	}
	
	public class ExecuteElementArgument
	{
		public string argumentName;
		public string argumentType;
		public object argumentValue;
		
		public Type ArgumentType
		{
			get
			{
				return Type.GetType(argumentType);
			}
		}
	}
	
	public class ExecuteElementFunction : ExecuteElement
	{
		public MethodInfo methodInfo = null;
		public List<ExecuteElementArgument> argumentList = new List<ExecuteElementArgument>();
		
		public override void Action(object target)
		{
			if(methodInfo != null){
				
				// Values are passed in argumentList order. The list must match the method's
				// parameters in count and order, or Invoke throws.
				int count = argumentList.Count;
				object[] objects = new object[count];
				for(int i = 0; i < count; i++)
					objects[i] = argumentList[i].argumentValue;
				
				// A static method gets null as its instance, so it runs even when target is null.
				methodInfo.Invoke(methodInfo.IsStatic? null : target, objects);
			}
		}
	}
	
	public class VariableInfo
	{
		public VariableInfo(MemberInfo memberInfo)
		{
			// A null member, or a member that is neither a field nor a property, leaves every
			// field null. In that case isField and isProperty are both false.
			if(memberInfo != null){
				if(memberInfo is FieldInfo)
				{
					fieldInfo = memberInfo as FieldInfo;
					VarName = fieldInfo.Name;
					VarType = fieldInfo.FieldType;
				}
				
				if(memberInfo is PropertyInfo)
				{
					propertyInfo = memberInfo as PropertyInfo;
					VarName = propertyInfo.Name;
					VarType = propertyInfo.PropertyType;
				}
			}
		}
		
		/// <summary>
		/// The two flags exclude each other: at most one can be true, because the constructor
		/// assigns only one of fieldInfo and propertyInfo.
		/// </summary>
		public bool isField { get { return fieldInfo != null && propertyInfo == null; } }
		public bool isProperty { get { return fieldInfo == null && propertyInfo != null; } }
		public FieldInfo fieldInfo;
		public PropertyInfo propertyInfo;
		public string VarName;
		public Type VarType;
	}
	
	public class FunctionInfo
	{
		public MethodInfo info;
		public string argsText;
		
		public FunctionInfo(MethodInfo info)
		{
			this.info = info;
			argsText = ObjectReflector.GetArgumentString(info.GetParameters());
		}
	}
}
