/*
 * A base component that keeps a hidden, serialized list of object-library entries; GetLibrary
 * returns that same list, not a copy.
 */
using System.Collections.Generic;
using Obvobex.AGUI.Serialization;
using UnityEngine;

namespace Obvobex.AGUI
{
		public abstract class SerializedMonoBehaviour : MonoBehaviour
		{
				[SerializeField, HideInInspector]
				private List<SerializedMonoLibrary> _library = new List<SerializedMonoLibrary>();

				public List<SerializedMonoLibrary> GetLibrary()
				{
						return _library;
				}
		}
}
