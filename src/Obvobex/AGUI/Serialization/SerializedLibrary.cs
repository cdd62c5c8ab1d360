/*
 * A serializable record that ties a field name and a string id to an object and a curve.
 */
using System;
using UnityEngine;

namespace Obvobex.AGUI.Serialization
{
		[Serializable]
		public class SerializedLibrary
		{
				public string				fieldName;
				public string				id;
				public UnityEngine.Object	obj;
				public AnimationCurve		curve;
		}
}
