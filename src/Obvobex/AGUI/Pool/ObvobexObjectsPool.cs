/*
 * Pools copies of a source object so they can be reactivated instead of created again.
 * ObvobexObjectsPool keeps one PoolObject per source in a static dictionary and creates it on
 * first use. Each PoolObject lists every instance it knows in _cach and the ones handed out in
 * _used. Instances need a Rigidbody, because taking and returning an instance toggles its
 * isKinematic flag together with its active state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Obvobex.AGUI.Pool
{
	[Serializable]
	public class PoolObject
	{
		private UnityEngine.Object _source;
		/// <summary>
		/// An instance is free when it is in _cach but not in _used.
		/// </summary>
		private readonly List<GameObject> _cach = new List<GameObject>();
		private readonly List<GameObject> _used	= new List<GameObject>();

		public PoolObject(UnityEngine.Object source)
		{
			_source = source;
		}

		internal GameObject GetFromPool()
		{
			int count = _cach.Count;

			for (int i = 0; i < count; i++)
			{
				GameObject instance = _cach[i];

				if (instance == null)
					continue;

				// Scans both lists, skipping destroyed entries; the first free instance is marked
				// used, made non-kinematic and activated.
				if (!_used.Contains(instance)) 
				{
					_used.Add(instance);
					instance.rigidbody.isKinematic = false;
					instance.SetActive(true);
					return instance;
				}
			}

			// With no free instance, a new copy is recorded as used and returned without changing
			// its rigidbody or active state.
			GameObject newInstance = UnityEngine.Object.Instantiate(_source) as GameObject;
			_cach.Add(newInstance);
			_used.Add(newInstance);

			return newInstance;
		}

		/// <summary>
		/// Also accepts instances this pool never made and adds them to _cach so later requests can
		/// reuse them.
		/// </summary>
		public void ReturnInPool(GameObject instance)
		{
			instance.SetActive(false);
			instance.rigidbody.isKinematic = true;
			_used.Remove(instance);

			if (!_cach.Contains(instance))
			{
				_cach.Add(instance);
			}
		}

		/// <summary>
		/// Destroys every cached instance, free or handed out, and empties both lists.
		/// </summary>
		public void ClearCach()
		{
			foreach (GameObject instance in _cach)
			{
				UnityEngine.Object.Destroy(instance);
			}
			_cach.Clear();
			_used.Clear();
		}
	}

	/// <summary>
	/// Usable for situration when you need to create and instantiate ne object every instant and every time. 
	/// For example it might be bullets or objects for drag. New objects will be created when all you have already used.(return in the pool)
	/// </summary>
	[Serializable]
	public class ObvobexObjectsPool
	{
		/// <summary>
		/// Keyed by the source object reference and shared by all callers.
		/// </summary>
		private static readonly Dictionary<object, PoolObject>	_objects = new Dictionary<object, PoolObject>();

		public static bool IsAlreadyPresented(UnityEngine.Object source)
		{
			return _objects != null && _objects.ContainsKey(source);
		}

		public static void DestroyPool()
		{
			if (_objects != null)
			{
				foreach (var pair in _objects)
				{
					pair.Value.ClearCach();
				}//foreach (var pair in _objects)
			}//if (_objects != null)
		}

		public static GameObject GetFromPool(UnityEngine.Object source)
		{
			PoolObject result;

			if (_objects.TryGetValue(source, out result))
			{
				return result.GetFromPool();
			}

			_objects[source] = new PoolObject(source);

			return _objects[source].GetFromPool();
		}

		/// <summary>
		/// Works like the plain overload but also places the instance; on the first-request path it
		/// additionally activates the new copy.
		/// </summary>
		public static GameObject GetFromPool(UnityEngine.Object source, Vector3 position, Quaternion rotation)
		{
			PoolObject result;

			if (_objects.TryGetValue(source, out result))
			{
				Transform temp		= result.GetFromPool().transform;

				temp.position		= position;
				temp.rotation		= rotation;

				return temp.gameObject;
			}

			_objects[source]		= new PoolObject(source);

			Transform newTemp		= _objects[source].GetFromPool().transform;

			newTemp.position		= position;
			newTemp.rotation		= rotation;
			newTemp.gameObject.SetActive(true);

			return newTemp.gameObject;
		}

		/// <summary>
		/// An unknown source first gets an empty pool, then the call repeats, finds that pool and
		/// adopts the instance into it.
		/// </summary>
		public static void ReturnInPool(GameObject source, GameObject instance)
		{
			PoolObject result;

			if (_objects.TryGetValue(source, out result))
			{
				result.ReturnInPool(instance);
			}
			else
			{  
				_objects[source] = new PoolObject(source);
				ReturnInPool(source, instance);
			}
		}
	}
}
