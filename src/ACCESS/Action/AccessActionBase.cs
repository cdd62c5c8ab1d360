using System;
using System.Collections.Generic;
using ACCESS.FSM;
using UnityEngine;

namespace ACCESS.Action
{
	/// <summary>
	/// Access base action.
	/// </summary>
	public abstract class AccessActionBase : MonoBehaviour
	{
		[SerializeField]
		[HideInInspector]
		private int _id = 0;
		[HideInInspector]
		public bool isOpenedInEditor = false;
		[HideInInspector]
		public bool inAction = false;
		public FSMStates[] fsmStates;
		public float waitBeforeAction = 0f;

		[HideInInspector][SerializeField]
		protected AccessEventHandler handler;

		
		[SerializeField]
		[HideInInspector]
		private MeshRenderer _meshRendererFast;
		[HideInInspector][SerializeField]
		private SkinnedMeshRenderer _skinnedMeshRendererFast;
		[SerializeField]
		[HideInInspector]
		private AudioSource _audioFast;
		
		public int ID
		{
			get
			{
				return _id;
			}
		}
		
		public abstract void DoAction(params object[] data);

		public virtual void InitInEditor( AccessEventHandler handler )
		{
		}

		/// <summary>
		/// Helper function for custom description in editor
		/// </summary>
		/// <returns>The description.</returns>
		public virtual string DrawDescription()
		{
			return string.Empty;
		}


		/// <summary>
		/// Fix connection between events handler and action. Must call in the Awake of the final Access Action class
		/// </summary>
		public void FixConnection()
		{
			if (handler != null && handler.gameObject == gameObject)
			{
				if (handler.actions == null) {
					handler.actions = new List<AccessActionBase> ();
				}

				if(!handler.actions.Contains( this ))
					handler.actions.Add( this );
			}
		}

		public virtual void InitInRuntime( AccessEventHandler handler )
		{
			this.handler = handler;
			Clear();
			CachComponents();
		}
		
		void Clear()
		{
			
			_audioFast = null;
			_meshRendererFast = null;
			_skinnedMeshRendererFast = null;

		}

		protected void CachComponents()
		{
			AudioGetFast();
			MeshRendererGetFast();
			SkinnedMeshRendererGetFast();
		}

		protected void Awake()
		{
			Deserialize();
			if( handler == null )
			{
				Debug.LogWarning( string.Format( "Action : {0} without Handler in object : {1}" , this , gameObject ) , gameObject );
			}
			
			FixConnection();
			
			AAwake();
		}
		
		/// <summary>
		/// Awake functions called when action are awakening
		/// </summary>
		protected virtual void AAwake()
		{	
		}
		
		public AccessEventHandler GetHandler()
		{
			return handler;
		}
		
		public virtual void Serialize()
		{
		}
		
		public virtual void Deserialize()
		{
		}
		
		/// <summary>
		/// Get the first mesh renderer of gameObject.Return same reference in other calls.
		/// </summary>
		/// <returns>
		/// The first mesh renderer.
		/// </returns>
		public MeshRenderer MeshRendererGetFast()
		{
			if( _meshRendererFast == null )
			{
				if( handler == null || gameObject == null )
				{
					return null;
				}
				
				_meshRendererFast = gameObject.GetComponent<MeshRenderer>();
			}
			
			return _meshRendererFast;
		}
		
		public Renderer SkinnedMeshRendererGetFast()
		{
			if( _skinnedMeshRendererFast == null )
			{
				if( handler == null || gameObject == null )
				{
					return null;
				}
				
				_skinnedMeshRendererFast = gameObject.GetComponent<SkinnedMeshRenderer>();
			}
			
			return _skinnedMeshRendererFast;
		}
		
		/// <summary>
		/// Get the AudioSource of gameObject.Return same reference in other calls.
		/// </summary>
		/// <returns>
		/// The AudioSource.
		/// </returns>
		public AudioSource AudioGetFast()
		{
			if( _audioFast == null )
			{
				if( handler == null || gameObject == null )
				{
					return null;
				}
				
				_audioFast = gameObject.audio;
			}
			
			return _audioFast;
		}
	}
}
