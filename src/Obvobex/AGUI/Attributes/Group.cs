/*
 * A class-only attribute that holds one group label string, read through the group property.
 */
using System;

namespace Obvobex.AGUI.Attributes
{
		[AttributeUsage(AttributeTargets.Class)]
		public class Group : Attribute
		{
				private readonly string _group = string.Empty;

				public string group { get { return _group; } }

				public Group(string group)
				{
						_group = group;
				}
		}
}
