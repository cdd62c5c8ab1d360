/*
 * LabelKey is a value key: two keys are equal when damage and color both match, and the hash
 * combines both, so equal keys can share a dictionary slot. DamageLabelInfo holds a label object's
 * renderer, its shared material and its MeshFilter mesh, all read once at construction.
 */
using System;
using UnityEngine;

namespace Pirates.GUIComponent
{

	public class LabelKey
	{
		int damage;
		Color color;
		public LabelKey(int damage,Color color){
			this.damage = damage;
			this.color = color;
		}
		public override bool Equals(object obj)
		{
			
			if (ReferenceEquals(null, obj))
			{
				return false;
			}
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			// The exact-type check means no subclass instance ever equals a LabelKey.
			if (obj.GetType() != typeof(LabelKey))
			{
				return false;
			}
			return Equals((LabelKey) obj);
		}
		public bool Equals(LabelKey other)
		{
			if (ReferenceEquals(null, other))
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			return other.damage == this.damage && other.color.Equals(this.color);
		}
		public override int GetHashCode()
		{
			int hashCode = this.damage;
			// Example: damage 5 gives 5*397 = 1985, then XOR with the color's hash.
			hashCode = (hashCode * 397) ^ color.GetHashCode();
			return hashCode;
		}
	}
	public class DamageLabelInfo
	{
		public DamageLabelInfo(GameObject label){
			go = label;
			labelRenderer = (MeshRenderer)label.GetComponent<Renderer>();
			material = labelRenderer.sharedMaterial;
			sharedMesh = label.GetComponent<MeshFilter>().mesh;
		}
		public GameObject go{get;private set;}
		public MeshRenderer labelRenderer {get;private set;}
		public Material material {get;private set;}
		public Mesh sharedMesh {get;private set;}

	}
}
