/*
 * The Obvobex.AGUI twin of AccessImageScript: a layout that shows one texture on a quad the size of
 * its rect (the texture's size when width or height is 0); styles and buttons swap its texture.
 */
using UnityEngine;

/// <summary>
/// Image header script
/// </summary>
public class ImageScript : LayoutScript
{
	/// <summary>
	/// Texture shown by the image.
	/// </summary>
	public Texture texture;
	
	/// <summary>
	/// Per-image copy of the shared material, made on first use by SetTexture or CreateContent and
	/// destroyed in AOnDisable.
	/// </summary>
	protected Material _material;
	
	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		// A zero width or height stands in for the texture's size only during base.Parse and is
		// reset afterwards, so the field stays 0 and the next Parse follows the texture again;
		// e.g. a 256x128 texture with width 0 and height 50 parses as 256x50 and width returns to
		// 0.
		bool isSetWidth = false;
		bool isSetHeight = false;
		if (texture != null)
		{
			if (width == 0)
			{
				isSetWidth = true;
				width = texture.width;
			}
			if (height == 0)
			{
				isSetHeight = true;
				height = texture.height;
			}
		}

        type = LayoutType.Image;
		
		// Parse current script.
		base.Parse(_parent, true);

		if( isSetWidth )
		{
			width = 0;
		}
		if( isSetHeight )
		{
			height = 0;
		}
		
		// Children are parsed only after this rect is final, because their Parse reads it.
		ParseChildren();
	}
	
	/// <summary>
	/// Without a MeshRenderer only the field changes; CreateContent applies it to the material
	/// later.
	/// </summary>
	internal void SetTexture(Texture _texture)
	{
		texture = _texture;
		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if (meshRenderer != null)
		{
			if (_material == null)
			{
				_material = new Material(material);
				// Outside play mode the copy is hidden and not saved, so it is not written into
				// the scene.
				if(Application.isPlaying == false)
				{
					_material.hideFlags = HideFlags.HideAndDontSave;
				}
			}
			_material.mainTexture = texture;
			_material.mainTextureOffset = Vector2.zero;
			meshRenderer.material = _material;
		}
	}
	
	/// <summary>
	/// Implement of abstract method of draw the gui
	/// </summary>
	public override void CreateContent()
	{
		// This replaces the base CreateContent: the area-type exception, the renderRects check and
		// CreateCollider do not run here, and the quad is always built.
		if (guiScript.enableLayouting)
		{
			SetTransform();
		}
		
		Vector2 ratioScreenToWorld = guiScript.ratioScreenToWorld;
		
		MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
		if (!meshFilter)
		{
			meshFilter = gameObject.AddComponent<MeshFilter>();
		}
		Mesh meshImage;
		if (meshFilter.sharedMesh)
		{
			meshImage = meshFilter.sharedMesh;
			meshImage.Clear();
		}
		else
		{
			meshImage = meshFilter.sharedMesh = new Mesh();
			meshImage.hideFlags = HideFlags.DontSave;
		}
		
		float halfWidth = 0.5f * rect.width;
		float halfHeight = 0.5f * rect.height;
		// The pivot offset is in screen pixels; with width 100 and pivot.x -1 it is -50, giving an
		// x range of 0 to 100 before the ratio scales it to world units.
		Vector2 pivotOffset = new Vector2(0.5f * pivot.x * rect.width, 0.5f * pivot.y * rect.height);

		float fVertexXMin = MathUtil.RoundToZero(-halfWidth - pivotOffset.x);
		float fVertexXMax = MathUtil.RoundToZero(halfWidth - pivotOffset.x);
		float fVertexYMin = MathUtil.RoundToZero(-halfHeight - pivotOffset.y);
		float fVertexYMax = MathUtil.RoundToZero(halfHeight - pivotOffset.y);
		
		fVertexXMin *= ratioScreenToWorld.x;
		fVertexXMax *= ratioScreenToWorld.x;
		fVertexYMin *= ratioScreenToWorld.y;
		fVertexYMax *= ratioScreenToWorld.y;
		
		// Bottom-left, top-left, top-right, bottom-right, matching the UVs so the whole texture
		// stretches over the quad.
		Vector3[] vertices = new Vector3[4]{
			new Vector3(fVertexXMin , fVertexYMin),
			new Vector3(fVertexXMin , fVertexYMax),
			new Vector3(fVertexXMax , fVertexYMax),
			new Vector3(fVertexXMax , fVertexYMin) };
		Vector2[] uvs = new Vector2[4]{
			new Vector2(0, 0),
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(1, 0) };
		int[] triangles = new int[6]{
			0, 1, 2,  
			2, 3, 0 };
		Color[] colors = new Color[4]{Color.white, Color.white, Color.white, Color.white};
		
		meshImage.vertices = vertices;
		meshImage.uv = uvs;
		meshImage.triangles = triangles;
		meshImage.colors = colors;
		
		meshImage.RecalculateNormals();
		meshImage.RecalculateBounds();
		meshImage.Optimize();
		
		if (_material == null)
		{
			_material = new Material(material);
			if(Application.isPlaying == false)
			{
				_material.hideFlags = HideFlags.HideAndDontSave;
			}
		}

        // A null texture leaves whatever texture the copy already holds.
        if (texture != null)
        {
            _material.mainTexture = texture;
            _material.mainTextureOffset = Vector2.zero;
		}

		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if (!meshRenderer)
		{
			meshRenderer = gameObject.AddComponent<MeshRenderer>();
		}
		// The renderer gets the copy, not the shared material, so texture changes stay on this
		// image.
		meshRenderer.material = _material;
	}
	
	internal override void AOnDisable()
	{
		if (_material != null)
		{
			// Unity's equality treats the destroyed copy as null, so the next SetTexture or
			// CreateContent makes a fresh one.
			DestroyImmediate(_material);
		}
	}
}
