/*
 * Turns a texture into a flat mesh on this layout element: a single quad, or a grid of quads that
 * repeats the texture at its pixel size when tiling is on. Parse borrows the texture's size for
 * any zero width or height, so the base layout can work out a rect, and then puts the zeros back.
 * CreateContent builds the geometry from that rect and pivot in screen units and scales it by the
 * GUI's screen-to-world ratio. It also reuses one per-instance material copy, which SetTexture may
 * create first and AOnDisable destroys.
 */
using UnityEngine;

/// <summary>
/// Image header script
/// </summary>
public class AccessImageScript : AccessLayoutScript
{
	/// <summary>
	/// 巒腕妏蚚
	/// </summary>
	public Texture texture;
	
	/// <summary>
	/// 頨遲妏蚚
	/// </summary>
	public bool isTiledTexture;
	
	/// <summary>
	/// 岆瘁近秶遠曹
	/// </summary>
	[HideInInspector]
	public bool isEditorUnfoldImage;
	
	/// <summary>
	/// Per-instance copy of the inherited material, made lazily by SetTexture or CreateContent so
	/// that changing its texture leaves the shared asset alone.
	/// </summary>
	protected Material _material;
	
	/// <summary>
 	///  珨俇蜀痖鎢腔趼
 	/// </summary>
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		// These flags record which sizes were only borrowed from the texture, so they can be reset
		// to zero once the base layout has run.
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

        type = AccessLayoutType.Image;
		
		// Parse current script.
		base.Parse(_parent, true);

		// Putting zero back keeps the size tied to the texture on later parses. Without it, the
		// first texture's size would stay fixed in the field.
		if( isSetWidth )
		{
			width = 0;
		}
		if( isSetHeight )
		{
			height = 0;
		}
		
		ParseChildren();
	}
	
	/// <summary>
	/// Sets the texture on the material copy only when a MeshRenderer already exists. Otherwise the
	/// texture is stored and CreateContent applies it later.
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
				// In edit mode the copy is hidden and never saved into the scene.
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
		if (!isFreeTransform && guiScript.enableLayouting)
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
		// Reuses the existing mesh. Clearing it first stops the old triangle indices from pointing
		// past a shorter new vertex array.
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
		// Pivot components act as fractions of the half size. A pivot x of 1 shifts the quad left
		// by half its width, so x runs from -width to 0 and the right edge sits on the origin.
		Vector2 pivotOffset = new Vector2(0.5f * pivot.x * rect.width, 0.5f * pivot.y * rect.height);

        if (isTiledTexture && texture != null)
		{
			// The number of grid lines is the tile count plus one. Example: width 250 with a
			// 100-pixel texture gives Ceil(2.5)+1 = 4 lines, so there are 3 tile columns.
			int nTileX = (int)Mathf.Ceil(rect.width / texture.width) + 1;
			int nTileY = (int)Mathf.Ceil(rect.height / texture.height) + 1;
			
			float[] fLineX = new float[nTileX];
			for (int i = 0; i < nTileX - 1; ++i)
			{
				fLineX[i] = AccessMathUtil.RoundToZero(-halfWidth - pivotOffset.x + texture.width * i);
			}
			// The last line is clamped to the rect's edge. For the 250/100 case the lines fall at
			// -125, -25, 75 and 125, with pivot 0.
			fLineX[nTileX - 1] = AccessMathUtil.RoundToZero(halfWidth - pivotOffset.x);
			
			for (int i = 0; i < nTileX; ++i)
			{
				fLineX[i] *= ratioScreenToWorld.x;
			}
			
			float[] fLineY = new float[nTileY];
			for (int i = 0; i < nTileY - 1; ++i)
			{
				fLineY[i] = AccessMathUtil.RoundToZero(-halfHeight - pivotOffset.y + texture.height * i);
			}
			fLineY[nTileY - 1] = AccessMathUtil.RoundToZero(halfHeight - pivotOffset.y);
			
			for (int i = 0; i < nTileY; ++i)
			{
				fLineY[i] *= ratioScreenToWorld.y;
			}
			
			// This is the fraction of the texture shown by the last tile. For 250/100 it is
			// (250-200)/100 = 0.5. An exact multiple such as 200 gives 1.
			float finalTileWidth = (rect.width - texture.width * (nTileX - 2)) / texture.width;
			float finalTileHeight = (rect.height - texture.height * (nTileY - 2)) / texture.height;
			Vector3[] vertices = new Vector3[4 * (nTileX - 1) * (nTileY - 1)];
			Vector2[] uv = new Vector2[4 * (nTileX - 1) * (nTileY - 1)];
			int[] triangles = new int[6 * (nTileX - 1) * (nTileY - 1)];
			Color[] colors = new Color[4 * (nTileX - 1) * (nTileY - 1)];
			for (int j = 0; j < nTileX - 1; ++j)
			{
				for (int k = 0; k < nTileY - 1; ++k)
				{
					// Each quad takes four slots starting at (column*(rows)+row)*4, ordered
					// bottom-left, top-left, top-right, bottom-right, the same order as the
					// single-quad branch.
					vertices[(j * (nTileY - 1) + k) * 4    ] = new Vector3(fLineX[j    ], fLineY[k    ]);
					vertices[(j * (nTileY - 1) + k) * 4 + 1] = new Vector3(fLineX[j    ], fLineY[k + 1]);
					vertices[(j * (nTileY - 1) + k) * 4 + 2] = new Vector3(fLineX[j + 1], fLineY[k + 1]);
					vertices[(j * (nTileY - 1) + k) * 4 + 3] = new Vector3(fLineX[j + 1], fLineY[k    ]);
					
					// Only the last column and row use a partial U or V, so the texture is cropped
					// there instead of squeezed.
					float fU = j < (nTileX - 2) ? 1.0f : finalTileWidth;
					float fV = k < (nTileY - 2) ? 1.0f: finalTileHeight;
					uv[(j * (nTileY - 1) + k) * 4    ] = new Vector2(0.0f, 0.0f);
					uv[(j * (nTileY - 1) + k) * 4 + 1] = new Vector2(0.0f, fV);
					uv[(j * (nTileY - 1) + k) * 4 + 2] = new Vector2(fU, fV);
					uv[(j * (nTileY - 1) + k) * 4 + 3] = new Vector2(fU, 0.0f);
					
					// Two triangles per quad, (0,1,2) and (2,3,0), have the same winding as the
					// non-tiled branch.
					triangles[(j * (nTileY - 1) + k) * 6    ] = (j * (nTileY - 1) + k) * 4;
					triangles[(j * (nTileY - 1) + k) * 6 + 1] = (j * (nTileY - 1) + k) * 4 + 1;
					triangles[(j * (nTileY - 1) + k) * 6 + 2] = (j * (nTileY - 1) + k) * 4 + 2;
					
					triangles[(j * (nTileY - 1) + k) * 6 + 3] = (j * (nTileY - 1) + k) * 4 + 2;
					triangles[(j * (nTileY - 1) + k) * 6 + 4] = (j * (nTileY - 1) + k) * 4 + 3;
					triangles[(j * (nTileY - 1) + k) * 6 + 5] = (j * (nTileY - 1) + k) * 4;
					
					colors[(j * (nTileY - 1) + k) * 4    ] = Color.white;
					colors[(j * (nTileY - 1) + k) * 4 + 1] = Color.white;
					colors[(j * (nTileY - 1) + k) * 4 + 2] = Color.white;
					colors[(j * (nTileY - 1) + k) * 4 + 3] = Color.white;
				}
			}

			meshImage.vertices = vertices;
			meshImage.uv = uv;
			meshImage.triangles = triangles;
			meshImage.colors = colors;
		}
		else
		{
			// Rounding toward zero is done in screen units, before scaling to world units.
			float fVertexXMin = AccessMathUtil.RoundToZero(-halfWidth - pivotOffset.x);
			float fVertexXMax = AccessMathUtil.RoundToZero(halfWidth - pivotOffset.x);
			float fVertexYMin = AccessMathUtil.RoundToZero(-halfHeight - pivotOffset.y);
			float fVertexYMax = AccessMathUtil.RoundToZero(halfHeight - pivotOffset.y);
			
			fVertexXMin *= ratioScreenToWorld.x;
			fVertexXMax *= ratioScreenToWorld.x;
			fVertexYMin *= ratioScreenToWorld.y;
			fVertexYMax *= ratioScreenToWorld.y;
			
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
		}
		
		meshImage.RecalculateNormals();
		meshImage.RecalculateBounds();
		meshImage.Optimize();
		
		// This is the same lazy creation as in SetTexture, so whichever method runs first makes
		// the single copy.
		if (_material == null)
		{
			_material = new Material(material);
			if(Application.isPlaying == false)
			{
				_material.hideFlags = HideFlags.HideAndDontSave;
			}
		}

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
		meshRenderer.material = _material;
	}
	
	/// <summary>
	/// Destroying the copy on disable stops it from piling up. The next SetTexture or CreateContent
	/// makes a fresh one.
	/// </summary>
	internal override void AOnDisable()
	{
		if (_material != null)
		{
			DestroyImmediate(_material);
		}
	}
}
