/*
 * Marks a class with a group name that is read back through the group property.
 */
using System;
namespace ACCESS.Attributes
{
	[AttributeUsage(AttributeTargets.Class)]
	public class Group: Attribute
	{
		private readonly string _group = string.Empty;
		
		public Group( string group )
		{
			_group = group;
		}
		
		public string group
		{
			get
			{
				return _group;
			}
		}
	}
}
