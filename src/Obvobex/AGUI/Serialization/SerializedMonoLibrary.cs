/*
 * A serializable pair that links an ObjectId to a Unity object reference.
 */
using System;
using UnityEngine;
using Obvobex.AGUI.FSM;

namespace Obvobex.AGUI.Serialization
{
		[Serializable]
		public class SerializedMonoLibrary
		{
				public ObjectId id;
		
				public UnityEngine.Object obj;
		}
}
