/*
 * Builds and caches, per runtime type, name-keyed tables of a type's public static and instance
 * methods, fields and writable properties, including inherited static members. CreateReflector is
 * the entry point: it checks a shared static pool and runs Reflect only the first time a type is
 * seen, so every object of that type gets the same reflector. Same-named overloads are kept
 * together in one list and picked by index, while fields and properties keep only the first member
 * found for each name. Static helpers turn parameter lists into short readable signatures.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Object = UnityEngine.Object;

namespace Obvobex.AGUI.Reflection
{
	public class ObjectReflector
	{
		private Dictionary<string, List<MethodInfo>> reflectedMethods = new Dictionary<string, List<MethodInfo>>();
		private Dictionary<string, FieldInfo> reflectedFields = new Dictionary<string, FieldInfo>();
		private Dictionary<string, PropertyInfo> reflectedProps = new Dictionary<string, PropertyInfo>();

		/// <summary>
		/// Shared by all callers for the program's lifetime; the shown code never removes entries.
		/// </summary>
		private static Dictionary<Type, ObjectReflector> reflectorPool = new Dictionary<Type, ObjectReflector>();
		public static ObjectReflector CreateReflector(object obj)
		{
			if (obj == null)
				return null;
			Type objType = obj.GetType();

			if (objType == null)
				return null;

			ObjectReflector reflector = null;
			if (reflectorPool.TryGetValue(objType, out reflector) == false)
			{
				reflector = new ObjectReflector();
				reflector.Reflect(objType);
				reflectorPool.Add(objType, reflector);
			}

			return reflector;
		}

		public static string ValidateTypeName(string typeName)
		{
			// Plain substring replacements applied in order, so "System.Int32[]" becomes "int[]"
			// and "UnityEngine.Vector3" becomes "Vector3".
			typeName = typeName.Replace("System.", string.Empty);
			typeName = typeName.Replace("UnityEngine.", string.Empty);
			typeName = typeName.Replace("Int32", "int");
			typeName = typeName.Replace("Single", "float");
			typeName = typeName.Replace("Boolean", "bool");
			typeName = typeName.Replace("String", "string");
			return typeName;
		}

		public static string GetArgumentString(ParameterInfo[] parameters)
		{
			string traceParams = string.Empty;
			for (int i = 0, count = parameters.Length; i < count; i++)
			{
				// Example: parameters (Int32 count, String name) give "int count, string name"; an
				// empty array gives an empty string.
				traceParams += (ValidateTypeName(parameters[i].ParameterType.Name) + " " + parameters[i].Name + (i < count - 1 ? ", " : string.Empty));
			}
			return traceParams;
		}

		public List<MethodInfo> GetAllReflectedMethods()
		{
			List<MethodInfo> list = new List<MethodInfo>();
			foreach (List<MethodInfo> methods in reflectedMethods.Values)
			{
				list.AddRange(methods);
			}

			return list;
		}

		public List<FieldInfo> GetAllReflectedFields()
		{
			List<FieldInfo> list = new List<FieldInfo>();
			list.AddRange(reflectedFields.Values);
			return list;
		}

		public List<PropertyInfo> GetAllReflectedProperties()
		{
			List<PropertyInfo> list = new List<PropertyInfo>();
			list.AddRange(reflectedProps.Values);
			return list;
		}

		public MethodInfo GetMethodByNameAndNumber(string name, int number)
		{
			List<MethodInfo> listOfMethodsWithSameName;
			if (reflectedMethods.TryGetValue(name, out listOfMethodsWithSameName))
			{
				// number is the position among the same-named overloads, in the order GetMethods
				// returned them, and must be below that overload count; an unknown name gives
				// null.
				return listOfMethodsWithSameName[number];
			}
			return null;
		}

		#region private
		private bool IsAnyParameterRefOrOut(MethodInfo mi)
		{
			ParameterInfo[] parameters = mi.GetParameters();
			for (int i = 0, end = parameters.Length; i < end; ++i)
			{
				// A method is rejected if any parameter is out, passed by reference, or declared
				// as object.
				if (parameters[i].IsOut || parameters[i].ParameterType.IsByRef || parameters[i].ParameterType == typeof(System.Object))
					return true;
			}
			return false;
		}

		private void Reflect(Type objType)
		{
			BindingFlags flags = BindingFlags.Static |
								BindingFlags.Public |
								BindingFlags.FlattenHierarchy |
								BindingFlags.Instance;

			reflectedMethods.Clear();
			List<MethodInfo> méthodList = new List<MethodInfo>();
			méthodList.AddRange(objType.GetMethods(flags));

			for (int i = 0, end = méthodList.Count; i < end; ++i)
			{
				MethodInfo mi = méthodList[i];
				// IsSpecialName drops property and event accessors and operator methods, so only
				// ordinary methods are listed.
				if (!mi.IsSpecialName && !IsAnyParameterRefOrOut(mi))
				{
					List<MethodInfo> listOfMethodsWithSameName;
					if (!reflectedMethods.TryGetValue(mi.Name, out listOfMethodsWithSameName))
					{
						reflectedMethods.Add(mi.Name, listOfMethodsWithSameName = new List<MethodInfo>());
					}
					listOfMethodsWithSameName.Add(mi);
				}
			}

			reflectedFields.Clear();
			FieldInfo[] fields = objType.GetFields(flags);
			for (int i = 0, end = fields.Length; i < end; ++i)
			{
				FieldInfo mi = fields[i];
				// When several fields share a name across the hierarchy, the first one returned is
				// kept.
				if (!reflectedFields.ContainsKey(mi.Name))
				{
					reflectedFields.Add(mi.Name, mi);
				}
			}

			reflectedProps.Clear();
			PropertyInfo[] props = objType.GetProperties(flags);
			for (int i = 0, end = props.Length; i < end; ++i)
			{
				PropertyInfo info = props[i];
				// CanWrite is tested first, so GetSetMethod always finds a setter here; because
				// GetSetMethod(true) also returns non-public setters, the IsPublic test is what
				// limits the table to publicly settable properties.
				if (!info.CanWrite || !info.GetSetMethod(true).IsPublic)
					continue;
				if (!reflectedProps.ContainsKey(info.Name))
				{
					reflectedProps.Add(info.Name, info);
				}
			}
		}
		#endregion
	}
}
