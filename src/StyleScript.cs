/*
 * Picks a GUIStyle from the GUI skin, by styleName or else by layout type, and draws its
 * background as a nine-slice mesh: the corners keep the style's pixel borders and the middle
 * stretches. The State property switches style states at runtime. It swaps the background on a
 * per-object material copy, recolours the attached text and picks one of three image textures.
 * CreateContent depends on Parse having set style and falls back to the base behaviour while it is
 * null. SetCull stores a clip rectangle and fade, which are reapplied whenever the material copy
 * is rebuilt or re-enabled.
 */
#region Using Directives

using System.Collections.Generic;

using UnityEngine;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Resource;
using Obvobex.AGUI.Attributes;

#endregion

[Group("Layout/Style")]
public class StyleScript : LayoutScript
{
	#region Fields
	/// <summary>
	/// Subclasses set this while focused so their hover/normal updates do not override the focused
	/// state.
	/// </summary>
	public bool isFocused = false;
	/// <summary>
	/// When true, CreateContent starts from style.onNormal instead of style.normal.
	/// </summary>
	public bool isOn = false;
	 
	/// <summary>
	/// A non-empty name overrides the type-based style lookup in Parse.
	/// </summary>
	public string styleName = string.Empty;
	/// <summary>
	/// The three textures go to the child image when the current state is normal, hover or active.
	/// </summary>
	public Texture textureNormal;
	public Texture textureHover;
	public Texture textureActive;

	[HideInInspector]
	public bool isEditorUnfoldStyle;
	protected GUIStyle style;
	/// <summary>
	/// Compared with the state objects of style to tell which one is active.
	/// </summary>
	protected GUIStyleState state;
	protected TextScript textScript;
	protected ImageScript image;

	/// <summary>
	/// Per-object copy of material, created lazily by SetTexture, SetCull or CreateContent so that
	/// texture and cull changes do not alter the source material.
	/// </summary>
	protected Material _material = null;
	/// <summary>
	/// Records that SetCull was called, so CreateContent and AOnEnable can reapply cullRect and
	/// cullFade to a rebuilt material.
	/// </summary>
	protected bool isCustomCull = false;
	protected Rect cullRect;
	protected Vector4 cullFade;
	#endregion


	#region MonoBehaviour functions Section
	#endregion


	#region Methods Section
	#region protected
	/// <summary>
	/// Does nothing when the object has no MeshRenderer. The texture must be non-null because its
	/// width and height are read.
	/// </summary>
	protected void SetTexture(Texture texture)
	{
		MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();

		if (renderer)
		{
			if (_material == null)
			{
				_material = new Material(material);
				if (!Application.isPlaying)
					_material.hideFlags = HideFlags.HideAndDontSave;
			}

			_material.mainTexture = texture;
			// Shifts by half a texel. A 64x32 texture gives an offset of (0.0078125, -0.015625).
			_material.mainTextureOffset = new Vector2(0.5f / texture.width, -0.5f / texture.height);

			renderer.material = _material;
		}
	}
	#endregion
	#endregion
	#region Properties Section
	public GUIStyle Style { get { return style; } }

	public GUIStyleState State
	{
		get { return state; }

		set
		{
			// Acts only on an actual change of state object.
			if (state != value)
			{
				state = value;

				// A state with no background leaves the previous texture on the material.
				if (state.background != null)
				{
					SetTexture(state.background);
				}

				if (textScript != null)
				{
					if (textScript.color != state.textColor)
						textScript.SetColor(state.textColor);
				}
					

				if (image != null)
				{
					Texture tex = null;
					// Focused and "on" states match none of the three, so the image keeps its
					// current texture.
					if (state == style.normal)
						tex = textureNormal;
					else if (state == style.hover)
						tex = textureHover;
					else if (state == style.active)
						tex = textureActive;

					if (tex != null)
					{
						if (tex != image.texture)
							image.SetTexture(tex);
					}
				}
			}
		}
	}

	public string Text
	{
		get { return textScript.text; }
		set { textScript.text = value; }
	}
	#endregion

	#region PUBLIC
	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		base.Parse(_parent, true);

		// styleName takes precedence over the type-based defaults below.
		if (!string.IsNullOrEmpty(styleName))
		{
			style = guiScript.skin.GetStyle(styleName);
		}
		else
		{
			// Types not listed leave style unchanged, which means null on a first parse, and
			// CreateContent then uses the base content.
			switch (type)
			{
				case LayoutType.Label:
					style = guiScript.skin.label;
					break;
				case LayoutType.TextField:
					style = guiScript.skin.textField;
					break;
				case LayoutType.Button:
					style = guiScript.skin.button;
					break;
				case LayoutType.CheckButton:
					style = guiScript.skin.toggle;
					break;
				case LayoutType.List:
					// List, ListItem and Combobox are custom styles that are looked up by name in
					// the skin.
					style = guiScript.skin.GetStyle("List");
					break;
				case LayoutType.ListItem:
					style = guiScript.skin.GetStyle("ListItem");
					break;
				case LayoutType.ScrollView:
					style = guiScript.skin.scrollView;
					break;
				case LayoutType.HScrollbarLButton:
					style = guiScript.skin.horizontalScrollbarLeftButton;
					break;
				case LayoutType.HScrollbarRButton:
					style = guiScript.skin.horizontalScrollbarRightButton;
					break;
				case LayoutType.HScrollbarArea:
					style = guiScript.skin.horizontalScrollbar;
					break;
				case LayoutType.HScrollbarHandle:
					style = guiScript.skin.horizontalScrollbarThumb;
					break;
				case LayoutType.VScrollbarUButton:
					style = guiScript.skin.verticalScrollbarUpButton;
					break;
				case LayoutType.VScrollbarDButton:
					style = guiScript.skin.verticalScrollbarDownButton;
					break;
				case LayoutType.VScrollbarArea:
					style = guiScript.skin.verticalScrollbar;
					break;
				case LayoutType.VScrollbarHandle:
					style = guiScript.skin.verticalScrollbarThumb;
					break;
				case LayoutType.Combobox:
					style = guiScript.skin.GetStyle("Combobox");
					break;
			}
		}
	}

	public void SetCull(Rect rect, Vector4 fade)
	{
		// Stored before the renderer check, so the values survive even without a renderer and are
		// reapplied later.
		isCustomCull = true;
		cullRect = rect;
		cullFade = fade;

		MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
		if (renderer)
		{
			if (_material == null)
			{
				_material = new Material(material);
				if (!Application.isPlaying)
					_material.hideFlags = HideFlags.HideAndDontSave;
			}

			// Fade is turned into fractions of the screen: x and z by width, y and w by height.
			// With fade (10,20,10,20) on an 800x600 screen this gives (0.0125, 0.0333, 0.0125,
			// 0.0333).
			Vector4 cull = new Vector4(fade.x / (float)guiScript.ScreenSize.x,
										fade.y / (float)guiScript.ScreenSize.y,
										fade.z / (float)guiScript.ScreenSize.x,
										fade.w / (float)guiScript.ScreenSize.y);

			// Flips the vertical axis so that yMax maps to the lower edge. For a rect spanning x
			// 100..300 and y 50..150 on 800x600, the border is (0.125, 0.75, 0.375, 0.9167).
			Vector4 border = new Vector4(rect.xMin / (float)guiScript.ScreenSize.x,
											(guiScript.ScreenSize.y - rect.yMax) / (float)guiScript.ScreenSize.y,
											rect.xMax / (float)guiScript.ScreenSize.x,
											(guiScript.ScreenSize.y - rect.yMin) / (float)guiScript.ScreenSize.y);

			_material.SetVector("_Border", border);
			_material.SetVector("_Fade", cull);

			renderer.material = _material;
		}

		// The text receives the same clip even when this object has no renderer.
		if (textScript != null)
			textScript.SetCull(rect, fade);
	}

	public override void CreateContent()
	{
		// Without a style there is nothing to slice, so the base content is built instead.
		if (style == null)
		{
			base.CreateContent();
			return;
		}

		if (!parent.isEnabled)
			isEnabled = false;

		// Standalone objects, or a disabled layouting pass, keep their current transform.
		if (!isStandalone && guiScript.enableLayouting)
		{
			SetTransform();
		}

		//Set style state
		state = isOn ? style.onNormal : style.normal;
		Texture texture = state.background;

		if (textScript != null)
			textScript.color = state.textColor;

		//Set texture if image
		if (image != null)
		{
			Texture tex = null;
			if (state == style.normal)
				tex = textureNormal;
			else if (state == style.hover)
				tex = textureHover;
			else if (state == style.active)
				tex = textureActive;

			// States other than normal, hover and active, such as onNormal, clear the image
			// texture to null here.
			image.texture = tex;
		}


		// A style with no background builds no mesh, but the collider is still created below.
		if (texture != null)
		{
			//Create mesh
			Vector2 ratio = guiScript.ratioScreenToWorld;
			MeshFilter filter = gameObject.GetComponent<MeshFilter>();
			if (!filter)
			{
				filter = gameObject.AddComponent<MeshFilter>();
			}

			Mesh mesh;
			// In play mode the existing mesh is cleared and reused. In edit mode a previous
			// DontSave mesh is destroyed and replaced by a new one that is not saved with the
			// scene.
			if (Application.isPlaying && filter.sharedMesh)
			{
				mesh = filter.sharedMesh;
				mesh.Clear();
			}
			else
			{
				if (filter.sharedMesh && filter.sharedMesh.hideFlags == HideFlags.DontSave)
					DestroyImmediate(filter.sharedMesh);
				mesh = filter.sharedMesh = new Mesh();
				mesh.hideFlags = HideFlags.DontSave;
			}

			float halfWidth = 0.5f * rect.width,
				  halfHeight = 0.5f * rect.height;
			// Pivot shifts the quad by half of pivot times size. For width 100 and pivot.x 0, the
			// x edges are -50..50. For pivot.x 1, the offset is 50 and the edges become -100..0,
			// so the right edge sits on the origin.
			Vector2 pivotOffset = new Vector2(0.5f * pivot.x * rect.width,
												0.5f * pivot.y * rect.height);

			//x
			float xA = halfWidth;
			xA *= -1f;
			xA -= pivotOffset.x;
			xA = MathUtil.RoundToZero(xA);

			// The inner columns are inset by the border pixels. Width 100 with left and right
			// borders of 10 gives xA..xD = -50, -40, 40, 50.
			float xB = -halfWidth + (float)style.border.left;
			xB -= pivotOffset.x;
			xB = MathUtil.RoundToZero(xB);

			float xC = halfWidth - (float)style.border.right;
			xC -= pivotOffset.x;
			xC = MathUtil.RoundToZero(xC);

			float xD = halfWidth;
			xD -= pivotOffset.x;
			xD = MathUtil.RoundToZero(xD);



			//y
			float yA = halfHeight;
			yA *= -1f;
			yA -= pivotOffset.y;
			yA = MathUtil.RoundToZero(yA);

			float yB = -halfHeight + (float)style.border.bottom;
			yB -= pivotOffset.y;
			yB = MathUtil.RoundToZero(yB);

			float yC = halfHeight - (float)style.border.top;
			yC -= pivotOffset.y;
			yC = MathUtil.RoundToZero(yC);

			float yD = halfHeight;
			yD -= pivotOffset.y;
			yD = MathUtil.RoundToZero(yD);



			//Apply screen ratio
			xA *= ratio.x;
			xB *= ratio.x;
			xC *= ratio.x;
			xD *= ratio.x;

			yA *= ratio.y;
			yB *= ratio.y;
			yC *= ratio.y;
			yD *= ratio.y;


			//Calculate uv
			float u0, u1, u2, u3, v0, v1, v2, v3;
			u0 = 0f;
			// Borders become texture fractions so the corners keep their pixel size in the
			// texture. A 10 px border on a 64 px texture gives u1 = 0.15625 and u2 = 0.84375.
			u1 = (float)style.border.left / (float)texture.width;
			u2 = 1f - (float)style.border.right / (float)texture.width;
			u3 = 1f;
			v0 = 0f;
			v1 = (float)style.border.bottom / (float)texture.height;
			v2 = 1f - (float)style.border.top / (float)texture.height;
			v3 = 1f;

			//set mesh
			Vector3[] points = new Vector3[] {new Vector3(xA, yA), new Vector3(xB, yA), new Vector3(xC, yA), new Vector3(xD, yA), 
											new Vector3(xA, yB), new Vector3(xB, yB), new Vector3(xC, yB), new Vector3(xD, yB), 
											new Vector3(xA, yC), new Vector3(xB, yC), new Vector3(xC, yC), new Vector3(xD, yC), 
											new Vector3(xA, yD), new Vector3(xB, yD), new Vector3(xC, yD), new Vector3(xD, yD) };

			Vector2[] uvs = new Vector2[] {new Vector2(u0, v0), new Vector2(u1, v0), new Vector2(u2, v0), new Vector2(u3, v0), 
											new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u2, v1), new Vector2(u3, v1), 
											new Vector2(u0, v2), new Vector2(u1, v2), new Vector2(u2, v2), new Vector2(u3, v2), 
											new Vector2(u0, v3), new Vector2(u1, v3), new Vector2(u2, v3), new Vector2(u3, v3) };

			// Nine cells with two triangles each. For example, 0,4,5 and 5,1,0 cover the corner
			// cell between vertices 0, 1, 4 and 5.
			int[] triangles = new int[] {0, 4, 5, 5, 1, 0, 
											1, 5, 6, 6, 2, 1, 
											2, 6, 7, 7, 3, 2, 
											4, 8, 9, 9, 5, 4, 
											5, 9, 10, 10, 6, 5, 
											6, 10, 11, 11, 7, 6, 
											8, 12, 13, 13, 9, 8, 
											9, 13, 14, 14, 10, 9, 
											10, 14, 15, 15, 11, 10 };

			Color[] colors = new Color[]{	Color.white, Color.white, Color.white, Color.white,
											Color.white, Color.white, Color.white, Color.white,
											Color.white, Color.white, Color.white, Color.white,
											Color.white, Color.white, Color.white, Color.white};

			mesh.vertices = points;
			mesh.uv = uvs;
			mesh.triangles = triangles;
			mesh.colors = colors;
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			mesh.Optimize();


			if (_material == null)
			{
				_material = new Material(material);
				if (!Application.isPlaying)
					_material.hideFlags = HideFlags.HideAndDontSave;
			}

			_material.mainTexture = texture;
			_material.mainTextureOffset = new Vector2(0.5f/texture.width, -0.5f/texture.height);

			MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
			if (!renderer)
			{
				renderer = gameObject.AddComponent<MeshRenderer>();
			}

			renderer.material = _material;

			// Reapplies the stored clip so that a newly created material copy also carries _Border
			// and _Fade.
			if (isCustomCull)
				SetCull(cullRect, cullFade);
		}

		CreateCollider();
	}

	/// <summary>
	/// Needed because AOnDisable destroys the material copy. The texture and clip are set again on
	/// a fresh copy.
	/// </summary>
	override internal void AOnEnable()
	{
		if (state != null && state.background != null)
		{
			SetTexture(state.background);
		}

		if (isCustomCull)
			SetCull(cullRect, cullFade);
	}

	override internal void AOnDisable()
	{
		// Once destroyed, the copy compares equal to null under Unity's null check, so the next
		// SetTexture, SetCull or CreateContent creates a new one.
		if (_material != null)
			DestroyImmediate(_material);
	}
	#endregion
}
