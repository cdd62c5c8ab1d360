using System;
using System.Collections.Generic;
using VK.Core;

namespace VK.VKApi
{
	public static class VKUsers
	{
		/// <summary>
		/// Asks the page for the profiles of the users (ids separated by ','), with the fields
		/// named in the flags; the XML answer goes to the callback.
		/// </summary>
		public static void GetProfiles(string uids, UsrFields fields, NameCase nameCase, ResponseCallback callback)
		{
			JSReceiver.Api("getProfiles", "uids=" + uids + ";fields=" + FieldNames(fields) + ";name_case=" + CaseName(nameCase), callback);
		}

		static string FieldNames(UsrFields fields)
		{
			var names = new List<string>();
			foreach (UsrFields field in Enum.GetValues(typeof(UsrFields)))
			{
				if (field != UsrFields.Default && (fields & field) == field)
					names.Add(Util.ToStringGetFast(field));
			}
			return string.Join(",", names.ToArray());
		}

		static string CaseName(NameCase nameCase)
		{
			return nameCase == NameCase.nom_Default ? "nom" : nameCase.ToString();
		}
	}
}
