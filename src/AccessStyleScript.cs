using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using ACCESS.Attributes;

/// <summary>
/// This class handles all the graphical content of the GUI,
/// and regularly pulls its information from a GUILayout parent. It
/// handles textures for sprites, borders and tiling textures. It also regulates
/// the culling of textures with a scroll view. It uses an optional GUISkin to create
/// a style with all its default textures.
/// </summary>
[Group("Layout/Style")]
public class AccessStyleScript : AccessLayoutScript
{

	/// <summary>
	/// The border's style.
	/// </summary>
	protected GUIStyle style;
	/// <summary>
	/// The current style state.
	/// </summary>
	protected GUIStyleState state;
	/// <summary>
	/// The current style state.
	/// </summary>
	protected AccessStyleState styleState;
	/// <summary>
	/// The text script displaying the style's text.
	/// </summary>
	protected AccessTextScript textScript;
	/// <summary>
	/// The image script displaying the state textures.
	/// </summary>
	protected AccessImageScript image;
	/// <summary>
	/// The name of the style, to pull the style from the GUISkin if not null.
	/// </summary>
	public string styleName = string.Empty;
	/// <summary>
	/// This is a pretty weird thing. If you set this to true, it will
	/// stretch the border's texture to the screen's proportions instead of the
	/// Unity pixel units proportions. Deactivating this option will enforce the
	/// tiling to reconstruct a pattern from a simple texture. The advantage is that
	/// the border can be stretched to any length while keeping the grassy design
	/// of the border (for exemple). If all four directions are set to true, the area
	/// inside the border will be filled using the previous pattern, and otherwise
	/// will be plainly stretched.
	/// </summary>
	public bool tileEdges = false, tileBackground = false;
	/// <summary>
	/// If the border is focused or not.
	/// </summary>
	public new bool isFocused;
	/// <summary>
	/// If this style is on or not.
	/// </summary>
	public new bool isOn;
	/// <summary>
	/// If the style section is unfolded in the editor.
	/// </summary>
	[HideInInspector]
	public bool isEditorUnfoldStyle;
	/// <summary>
	/// The accesssor to the style in use and its properties.
	/// </summary>
	public GUIStyle Style
	{
		get
		{
			return style;
		}
	}

	/// <summary>
	/// The accessor to the select state of the style.
	/// </summary>
	public AccessStyleState State
	{
		get
		{
			return styleState;
		}
		set
		{
			if(styleState != value)
			{
				styleState = value;
				// Get the actual defined style relative to a state.
				switch(styleState)
				{
				case AccessStyleState.NORMAL:
				state = style.normal;
				break;
				case AccessStyleState.ACTIVE:
				state = style.active;
				break;
				case AccessStyleState.HOVER:
				state = style.hover;
				break;
				case AccessStyleState.FOCUSED:
				state = style.focused;
				break;
				case AccessStyleState.ON_NORMAL:
				state = style.onNormal;
				break;
				case AccessStyleState.ON_ACTIVE:
				state = style.onActive;
				break;
				case AccessStyleState.ON_HOVER:
				state = style.onHover;
				break;
				case AccessStyleState.ON_FOCUSED:
				state = style.onFocused;
				break;
				}
				
				// Get the state background, and set the texture accordingly (uses the atlas if referenced)
				if(state.background != null)
				{
					if(useAtlas)
					{
						SetTextureUV();
					}
					else
					{
						SetTexture();
					}
				}
			
			// Get the state text color, and set it on the text if it's different.
			if(textScript != null && textScript.color != state.textColor)
			{
				textScript.SetColor(state.textColor);
			}

			//Set texture for image
			if(image != null)
			{
				Texture info = null;
				if(styleState == AccessStyleState.NORMAL)
				{
					info = textureNormal;
				}
				else if(styleState == AccessStyleState.HOVER)
				{
					info = textureHover;
				}
				else if(styleState == AccessStyleState.ACTIVE)
				{
					info = textureActive;
				}
				if(info != null && info != image.texture)
				{
					image.SetTexture(info);
				}

			}
			}
		}
	}
	/// <summary>
	/// The texture for the normal state.
	/// </summary>
	public Texture textureNormal;
	/// <summary>
	/// The texture for the hover state.
	/// </summary>
	public Texture textureHover;
	/// <summary>
	/// The texture for the active state.
	/// </summary>
	public Texture textureActive;
	/// <summary>
	/// The accessor for the Text script's text.
	/// </summary>
	public string Text
	{
		get
		{
			return textScript.text;
		}

		set
		{
			textScript.text = value;
		}
	}

	/// <summary>
	/// Parse the specified parent, asigns the style (using parent GUISkin)
	/// </summary>
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		base.Parse(_parent, doParent: true);
		// Grab the GUISkin (from parent) and check its validity
		if(guiScript.skin == null)
		{
			Debug.LogError("GUISkin not specified for GUILayout", gameObject);
			return;
		}
		
		//This allows us to avoid treating the parent wrong.
		if(!string.IsNullOrEmpty(styleName))
		{
			try
			{
				this.style = guiScript.skin.GetStyle(styleName);
			}
			catch(Exception)
			{
				Debug.LogError(string.Format("Style {0} not found in the GUI skin", styleName), gameObject);
			}
			return;
		}
		else
		{
			style = null;
		}

		// Pull the style from the GUISkin, nulling it if not found
		

		switch(type)
		{
		case AccessLayoutType.StylePanel:
			style = guiScript.skin.box;
			break;
		case AccessLayoutType.Label:
			style = guiScript.skin.label;
			break;
		case AccessLayoutType.TextField:
			style = guiScript.skin.textField;
			break;
		case AccessLayoutType.Button:
			style = guiScript.skin.button;
			break;
		case AccessLayoutType.CheckButton:
			style = guiScript.skin.toggle;
			break;
		case AccessLayoutType.List:
			style = guiScript.skin.GetStyle("List");
			break;
		case AccessLayoutType.ListItem:
			style = guiScript.skin.GetStyle("ListItem");
			break;
		case AccessLayoutType.ScrollView:
			style = guiScript.skin.scrollView;
			break;
		case AccessLayoutType.HScrollbarLButton:
			style = guiScript.skin.horizontalScrollbarLeftButton;
			break;
		case AccessLayoutType.HScrollbarRButton:
			style = guiScript.skin.horizontalScrollbarRightButton;
			break;
		case AccessLayoutType.HScrollbarArea:
			style = guiScript.skin.horizontalScrollbar;
			break;
		case AccessLayoutType.HScrollbarHandle:
			style = guiScript.skin.horizontalScrollbarThumb;
			break;
		case AccessLayoutType.VScrollbarUButton:
			style = guiScript.skin.verticalScrollbarUpButton;
			break;
		case AccessLayoutType.VScrollbarDButton:
			style = guiScript.skin.verticalScrollbarDownButton;
			break;
		case AccessLayoutType.VScrollbarArea:
			style = guiScript.skin.verticalScrollbar;
			break;
		case AccessLayoutType.VScrollbarHandle:
			style = guiScript.skin.verticalScrollbarThumb;
			break;
		case AccessLayoutType.Combobox:
			style = guiScript.skin.GetStyle("Combobox");
			break;
		}
	}

	/// <summary>
	/// Sets the texture to the state background.
	/// </summary>
	protected void SetTexture()
	{
		MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
		if(renderer != null)
		{
			Texture texture;
			if(useAtlas)
			{
				AccessTexturePacker.TextureRegion tr = guiScript.atlas.GetTextureRegion(style.name, styleState);
				texture = tr.texture;
			}
			else
			{
				texture = state.background;
			}

			_material.mainTexture = texture;
			_material.mainTextureOffset = Vector2.zero;
		}
	}
	
	protected Material _material;
	
	protected bool isCustomCull;
	protected Rect cullRect;
	protected Vector4 cullFade;
	
	public void SetCull(Rect rect, Vector4 fade)
	{
		isCustomCull = true;
		cullRect = rect;
		cullFade = fade;
		
		MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
		if(renderer != null)
		{
			if(_material == null)
			{
				_material = new Material(material);
				if(!Application.isPlaying)
					_material.hideFlags = HideFlags.HideAndDontSave;
			}
			
			
			Vector4 fade1 = new Vector4(fade.x / guiScript.ScreenSize.x, fade.y / guiScript.ScreenSize.y, fade.z / guiScript.ScreenSize.x, fade.w / guiScript.ScreenSize.y);
			Vector4 border = new Vector4(rect.xMin / guiScript.ScreenSize.x, (guiScript.ScreenSize.y - rect.yMax) / guiScript.ScreenSize.y, 
										 rect.xMax / guiScript.ScreenSize.x, (guiScript.ScreenSize.y - rect.yMin) / guiScript.ScreenSize.y);
			
			_material.SetVector("_Border", border);
			_material.SetVector("_Fade", fade1);
			renderer.material = _material;
		}
		
		if(textScript != null)
		{
			textScript.SetCull(rect, fade);
		}
	}
	
	
	protected bool useAtlas;
	
	/// <summary>
	/// Sets the texture UV (with the atlas if referenced) to the mesh.
	/// </summary>
    public void SetTextureUV()
	{
		// Get the actual state background.
		if(state.background != null)
		{
            MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
            if(!meshFilter)
            {
                meshFilter = gameObject.AddComponent<MeshFilter>();
            }

			if(Application.isPlaying && meshFilter.sharedMesh && meshFilter.sharedMesh.vertexCount > 0)
            {
				Mesh mesh = meshFilter.sharedMesh;
				AccessTexturePacker.TextureRegion tr = null;
				Texture2D texture = null;

				if(useAtlas)
				{
					tr = guiScript.atlas.GetTextureRegion(style.name, styleState);
					texture = tr.texture;
				}
				else
				{
					texture = state.background;
				}

				
				// Prepare some position and texutre texture indices
				float u1, u2, u3, u4;
				float v1, v2, v3, v4;
				float gridWidth, gridHeight;
				if(useAtlas)
				{
					u1 = tr.rect.xMin;
					v1 = tr.rect.yMin;
					u2 = tr.rect.xMin + (float)style.border.left / texture.width;
					v2 = tr.rect.yMin + (float)style.border.bottom / texture.height;
					u3 = tr.rect.xMax - (float)style.border.right / texture.width;
					v3 = tr.rect.yMax - (float)style.border.top / texture.height;
					u4 = tr.rect.xMax;
					v4 = tr.rect.yMax;
					gridWidth = tr.rect.width * texture.width - style.border.left - style.border.right;
					gridHeight = tr.rect.height * texture.height - style.border.bottom - style.border.top;
				}
				else
				{
					u1 = 0;
					v1 = 0;
					u2 = (float)style.border.left / texture.width;
					v2 = (float)style.border.bottom / texture.height;
					u3 = 1.0f - (float)style.border.right / texture.width;
					v3 = 1.0f - (float)style.border.top / texture.height;
					u4 = 1;
					v4 = 1;
					gridWidth = texture.width - style.border.left - style.border.right;
					gridHeight = texture.height - style.border.bottom - style.border.top;
				}
				
				if(tileBackground || tileEdges)
				{
					if(gridWidth > 0 && gridHeight > 0)
                    {
                        float x1 = -rect.width / 2 + style.border.left - pivot.x / 2 * rect.width;
                        float y1 = -rect.height / 2 + style.border.bottom - pivot.y / 2 * rect.height;
						float x2 = rect.width / 2 - style.border.right - pivot.x / 2 * rect.width;
						float y2 = rect.height / 2 - style.border.top - pivot.y / 2 * rect.height;
						
						int nbH = (int)Mathf.Ceil((x2 - x1) / gridWidth) + 1;
						int nbV = (int)Mathf.Ceil((y2 - y1) / gridHeight) + 1;
						
						// Texture coordinates where the last tile ends
						float endU, endV;
						if(useAtlas)
						{
							endU = tr.rect.xMin + (rect.width - style.border.left - gridWidth * (nbH - 2)) / texture.width;
							endV = tr.rect.yMin + (rect.height - style.border.bottom - gridHeight * (nbV - 2)) / texture.height;

						}
						else
						{
							endU = (rect.width - style.border.left - gridWidth * (nbH - 2)) / texture.width;
							endV = (rect.height - style.border.bottom - gridHeight * (nbV - 2)) / texture.height;
						}

						List<Vector2> uvs = new List<Vector2>()
						{
							new Vector2(u1, v1),
							new Vector2(u2, v1),
							new Vector2(u3, v1),
							new Vector2(u4, v1),
							new Vector2(u1, v2),
							new Vector2(u2, v2),
							new Vector2(u3, v2),
							new Vector2(u4, v2),
							new Vector2(u1, v3),
							new Vector2(u2, v3),
							new Vector2(u3, v3),
							new Vector2(u4, v3),
							new Vector2(u1, v4),
							new Vector2(u2, v4),
							new Vector2(u3, v4),
							new Vector2(u4, v4)
						};
						
						// Tile the background
						if(tileBackground)
						{
							Vector2 [] backgroundUV = new Vector2[4 * (nbH - 1) * (nbV - 1)];
							
							for(int i = 0; i < nbH-1; i++)
							{
								for(int j = 0; j < nbV-1; j++)
								{
									//Bottom left
									backgroundUV[(i * (nbV - 1) + j) * 4] = new Vector2(u2, v2);
									//Top left
									backgroundUV[(i * (nbV - 1) + j) * 4 + 1] = new Vector2(u2, j < nbV - 2 ? v3 : endV);
									//Top right
									backgroundUV[(i * (nbV - 1) + j) * 4 + 2] = new Vector2(i < nbH - 2 ? u3 : endU, j < nbV - 2 ? v3 : endV);
									//Bottom right
									backgroundUV[(i * (nbV - 1) + j) * 4 + 3] = new Vector2(i < nbH - 2 ? u3 : endU, v2);
								}
							}
							
							uvs.AddRange(backgroundUV);
						}
						
						// Tile the edges
						if(tileEdges)
						{
							Vector2 [] edgesUV = new Vector2[4 * (nbH - 1)];
							
							// Top
							for(int i = 0; i < nbH-1; i++)
							{
								//Bottom left
								edgesUV[i * 4] = new Vector2(u2, v1);
								//Top left
								edgesUV[i * 4 + 1] = new Vector2(u2, v2);
								//Top right
								edgesUV[i * 4 + 2] = new Vector2(i < nbH - 2 ? u3 : endU, v2);
								//Bottom right
								edgesUV[i * 4 + 3] = new Vector2(i < nbH - 2 ? u3 : endU, v1);
							}
							
							uvs.AddRange(edgesUV);
							
							edgesUV = new Vector2[4 * (nbH - 1)];
							
							// Bottom
							for(int i = 0; i < nbH-1; i++)
							{
								//Bottom left
								edgesUV[i * 4] = new Vector2(u2, v3);
								//Top left
								edgesUV[i * 4 + 1] = new Vector2(u2, v4);
								//Top right
								edgesUV[i * 4 + 2] = new Vector2(i < nbH - 2 ? u3 : endU, v4);
								//Bottom right
								edgesUV[i * 4 + 3] = new Vector2(i < nbH - 2 ? u3 : endU, v3);
							}
							
							uvs.AddRange(edgesUV);
							
							edgesUV = new Vector2[4 * (nbV - 1)];
							
							// Left
							for(int i = 0; i < nbV-1; i++)
							{
								//Bottom left
								edgesUV[i * 4] = new Vector2(u1, v2);
								//Top left
								edgesUV[i * 4 + 1] = new Vector2(u1, i < nbV - 2 ? v3 : endV);
								//Top right
								edgesUV[i * 4 + 2] = new Vector2(u2, i < nbV - 2 ? v3 : endV);
								//Bottom right
								edgesUV[i * 4 + 3] = new Vector2(u2, v2);
							}
							
							uvs.AddRange(edgesUV);
							
							edgesUV = new Vector2[4 * (nbV - 1)];
							
							// Right
							for(int i = 0; i < nbV-1; i++)
							{
								//Bottom left
								edgesUV[i * 4] = new Vector2(u3, v2);
								//Top left
								edgesUV[i * 4 + 1] = new Vector2(u3, i < nbV - 2 ? v3 : endV);
								//Top right
								edgesUV[i * 4 + 2] = new Vector2(u4, i < nbV - 2 ? v3 : endV);
								//Bottom right
								edgesUV[i * 4 + 3] = new Vector2(u4, v2);
							}
							
							uvs.AddRange(edgesUV);
						}
                        
                        mesh.uv = uvs.ToArray();
                    }
				}

				// If there is no background or edge tiling
				if((!tileBackground && !tileEdges) || gridWidth <= 0 || gridHeight <= 0)
                {
					Vector2[] uvs = new Vector2[]
					{
						new Vector2(u1, v1),
						new Vector2(u2, v1),
						new Vector2(u3, v1),
						new Vector2(u4, v1),
						new Vector2(u1, v2),
						new Vector2(u2, v2),
						new Vector2(u3, v2),
						new Vector2(u4, v2),
						new Vector2(u1, v3),
						new Vector2(u2, v3),
						new Vector2(u3, v3),
						new Vector2(u4, v3),
						new Vector2(u1, v4),
						new Vector2(u2, v4),
						new Vector2(u3, v4),
						new Vector2(u4, v4)
					};
					
					mesh.uv = uvs;
				}

				if(useAtlas)
                {
                    _material = guiScript.atlas.materials[guiScript.atlas.textures.IndexOf(texture)];
                }
                else if(_material == null)
                {
                    _material = new Material(material);
                    if(!Application.isPlaying)
                        _material.hideFlags = HideFlags.HideAndDontSave;
                }

				_material.mainTexture = texture;
				_material.mainTextureOffset = Vector2.zero;

                MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
                if(!renderer)
                {
                    renderer = gameObject.AddComponent<MeshRenderer>();
                }
				renderer.material = _material;
			}
		}
	}

	/// <summary>
	/// Creates the content.
	/// </summary>
	public override void CreateContent()
	{
		if(style == null)
		{
			base.CreateContent();
			return;
		}
		
		Vector2 worldRatio;
		
		// Set the initial transform attributes of the item
		if(!isFreeTransform && guiScript.enableLayouting)
		{
			SetTransform();
		}
		
		// The base scale for the border (to take into account screen resolution)
		worldRatio = guiScript.ratioScreenToWorld;
		
		// Set the active state depending on if the style is on or not
		if(isOn)
		{
			styleState = AccessStyleState.ON_NORMAL;
			state = style.onNormal;
		}
		else
		{
			styleState = AccessStyleState.NORMAL;
			state = style.normal;
		}
		
		
		
		useAtlas = guiScript.atlas != null && guiScript.atlas.textures != null && guiScript.atlas.textures.Count > 0 && !isCustomCull;
		
		AccessTexturePacker.TextureRegion tr = null;
		Texture2D texture = null;
		
		if(useAtlas)
		{
			tr = guiScript.atlas.GetTextureRegion(style.name, styleState);
			texture = tr.texture;
		}
		else
		{
			texture = state.background;
		}

		if(textScript != null)
		{
			textScript.color = state.textColor;
		}

		if(image != null)
        {
			Texture info = null;
			if(state == style.normal)
			{
				info = textureNormal;
			}
			else if(state == style.hover)
			{
				info = textureHover;
			}
			else if(state == style.active)
			{
				info = textureActive;
			}
			image.texture = info;
        }

		// Does the state's rendering stuff
		if(state.background != null)
		{
            MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
			if(!meshFilter)
			{
				meshFilter = gameObject.AddComponent<MeshFilter>();
			}

            Mesh mesh;

			if(meshFilter.sharedMesh)
			{
				mesh = meshFilter.sharedMesh;
				mesh.Clear();
			}
			else
			{
				mesh = new Mesh();
				meshFilter.sharedMesh = mesh;
				mesh.hideFlags = HideFlags.DontSave;
			}


			float w = 0.5f * rect.width;
			float h = 0.5f * rect.height;

			Vector2 mid = new Vector2(.5f * pivot.x * rect.width, .5f * pivot.y * rect.height);

			float x1 = AccessMathUtil.RoundToZero(-w - mid.x);
			float x2 = AccessMathUtil.RoundToZero(-w + style.border.left - mid.x);
			float x3 = AccessMathUtil.RoundToZero(w - style.border.right - mid.x);
			float x4 = AccessMathUtil.RoundToZero(w - mid.x);
			
			float y1 = AccessMathUtil.RoundToZero(-h - mid.y);
			float y2 = AccessMathUtil.RoundToZero(-h + style.border.bottom - mid.y);
			float y3 = AccessMathUtil.RoundToZero(h - style.border.top - mid.y);
			float y4 = AccessMathUtil.RoundToZero(h - mid.y);
			
			float u1, u2, u3, u4;
			float v1, v2, v3, v4;
			float gridWidth, gridHeight;
			// Pixel unit based for repeated texture
			if(useAtlas)
			{
				u1 = tr.rect.xMin;
				v1 = tr.rect.yMin;
				u2 = tr.rect.xMin + (float)style.border.left / texture.width;
				v2 = tr.rect.yMin + (float)style.border.bottom / texture.height;
				u3 = tr.rect.xMax - (float)style.border.right / texture.width;
				v3 = tr.rect.yMax - (float)style.border.top / texture.height;
				u4 = tr.rect.xMax;
				v4 = tr.rect.yMax;
				gridWidth = tr.rect.width * texture.width - style.border.left - style.border.right;
				gridHeight = tr.rect.height * texture.height - style.border.bottom - style.border.top;
			}
			else
			{
				u1 = 0;
				v1 = 0;
				u2 = (float)style.border.left / texture.width;
				v2 = (float)style.border.bottom / texture.height;
				u3 = 1.0f - (float)style.border.right / texture.width;
				v3 = 1.0f - (float)style.border.top / texture.height;
				u4 = 1;
				v4 = 1;
				gridWidth = texture.width - style.border.left - style.border.right;
				gridHeight = texture.height - style.border.bottom - style.border.top;
			}
			
            if(tileBackground || tileEdges)
			{
				if(gridWidth > 0 && gridHeight > 0)
                {
					//center middle
					float midleft = -w + style.border.left - mid.x;
					float midtop = -h + style.border.bottom - mid.y;
					
					float midright = w - style.border.right - mid.x;
					float midbot = h - style.border.top - mid.y;
					
					int nbH = (int)Mathf.Ceil((x3 - x2) / gridWidth) + 1;
					int nbV = (int)Mathf.Ceil((y3 - y2) / gridHeight) + 1;
					
					//We determine the position of the middle positions vertices
					float [] gridH = new float[nbH];
					
					for(int i = 0; i < nbH - 1; i++)
					{
						gridH[i] = AccessMathUtil.RoundToZero(midleft + gridWidth * i);
					}
					
					gridH[nbH -1] = AccessMathUtil.RoundToZero(midright);
					
					float [] gridV = new float[nbV];
					for(int i = 0; i < nbV - 1; i++)
					{
						gridV[i] = AccessMathUtil.RoundToZero(midtop + gridHeight * i);
					}

					gridV[nbV -1] = AccessMathUtil.RoundToZero(midbot);
					
					for(int i = 0; i < nbH; i++)
                    {
						gridH[i] *= worldRatio.x;
					}
					
					for(int i = 0; i < nbV; i++)
                    {
						gridV[i] *= worldRatio.y;
					}

					// Texture coordinates where the last tile ends
					float endU, endV;
					if(useAtlas)
					{
						endU = tr.rect.xMin + (rect.width - style.border.left - gridWidth * (nbH - 2)) / texture.width;
						endV = tr.rect.yMin + (rect.height - style.border.bottom - gridHeight * (nbV - 2)) / texture.height;
					}
					else
					{
						endU = (rect.width - style.border.left - gridWidth * (nbH - 2)) / texture.width;
						endV = (rect.height - style.border.bottom - gridHeight * (nbV - 2)) / texture.height;
					}

					x1 *= worldRatio.x;
					x2 *= worldRatio.x;
					x3 *= worldRatio.x;
					x4 *= worldRatio.x;
					
					y1 *= worldRatio.y;
					y2 *= worldRatio.y;
					y3 *= worldRatio.y;
					y4 *= worldRatio.y;


					List<Vector3> vertices = new List<Vector3>()
					{
						new Vector3(x1, y1),
						new Vector3(x2, y1),
						new Vector3(x3, y1),
						new Vector3(x4, y1),
										
						new Vector3(x1, y2),
						new Vector3(x2, y2),
						new Vector3(x3, y2),
						new Vector3(x4, y2),
						
						new Vector3(x1, y3),
						new Vector3(x2, y3),
						new Vector3(x3, y3),
						new Vector3(x4, y3),
						
						new Vector3(x1, y4),
						new Vector3(x2, y4),
						new Vector3(x3, y4),
						new Vector3(x4, y4)
					};
					List<Vector2> uvs = new List<Vector2>()
					{
						new Vector2(u1, v1),
						new Vector2(u2, v1),
						new Vector2(u3, v1),
						new Vector2(u4, v1),
						new Vector2(u1, v2),
						new Vector2(u2, v2),
						new Vector2(u3, v2),
						new Vector2(u4, v2),
						new Vector2(u1, v3),
						new Vector2(u2, v3),
						new Vector2(u3, v3),
						new Vector2(u4, v3),
						new Vector2(u1, v4),
						new Vector2(u2, v4),
						new Vector2(u3, v4),
						new Vector2(u4, v4)
					};
					// Only the four corners; edges and center are added below
					List<int> triangles = new List<int>()
					{
						0, 4, 5, 5, 1, 0,
						2, 6, 7, 7, 3, 2,
						8, 12, 13, 13, 9, 8,
						10, 14, 15, 15, 11, 10
					};

					List<Color> colors = new List<Color>()
					{
						Color.white,
						Color.white,
						Color.white,
						Color.white,
						Color.white,
						Color.white,
						Color.white,
						Color.white,
						Color.white,
						Color.white,
						Color.white,
						Color.white,
						Color.white,
						Color.white,
						Color.white,
						Color.white,
					};

					if(!tileBackground)
					{
						triangles.AddRange(new List<int>()
						           {
							5,9,10,10,6,5
						});
					}
					if(!tileEdges)
					{
						triangles.AddRange(new List<int>()
						           {
							1,5,6,6,2,1,
							4,8,9,9,5,4,
							6,10,11,11,7,6,
							9,13,14,14,10,9,
						});
					}
					
					// Tile the background pixel based
					if(tileBackground)
					{
						Vector3 [] paddingV = new Vector3[4 * (nbH - 1) * (nbV - 1)];
						Vector2 [] paddingUV = new Vector2[4 * (nbH - 1) * (nbV - 1)];
						int [] paddingT = new int[6 * (nbH - 1) * (nbV - 1)];
						Color [] backgroundColors = new Color[4 * (nbH - 1) * (nbV - 1)];
						
						
						int vertexCount = vertices.Count;
						
						for(int i = 0; i < nbH-1; i++)
						{
							for(int j = 0; j < nbV-1; j++)
							{
								//background
								paddingV[(i * (nbV - 1) + j) * 4] = new Vector3(gridH[i], gridV[j]);
								paddingV[(i * (nbV - 1) + j) * 4 + 1] = new Vector3(gridH[i], gridV[j+1]);
								paddingV[(i * (nbV - 1) + j) * 4 + 2] = new Vector3(gridH[i+1], gridV[j+1]);
								paddingV[(i * (nbV - 1) + j) * 4 + 3] = new Vector3(gridH[i+1], gridV[j]);
								
								//background
								paddingUV[(i * (nbV - 1) + j) * 4] = new Vector2(u2, v2);//Bottom left
								paddingUV[(i * (nbV - 1) + j) * 4 + 1] = new Vector2(u2, j < nbV - 2 ? v3 : endV);//Top left
								paddingUV[(i * (nbV - 1) + j) * 4 + 2] = new Vector2(i < nbH - 2 ? u3 : endU, j < nbV - 2 ? v3 : endV);//Top right
								paddingUV[(i * (nbV - 1) + j) * 4 + 3] = new Vector2(i < nbH - 2 ? u3 : endU, v2);//Bottom right
								
								//0,1,2
								//0,2,3
								
								//vertexCount
								//vertexCount + 1
								//vertexCount + 2
								//vertexCount + 2
								//vertexCount + 3
								//vertexCount
								paddingT[(i * (nbV - 1) + j) * 6] = vertexCount + (i * (nbV - 1) + j) * 4;
								paddingT[(i * (nbV - 1) + j) * 6 + 1] = vertexCount + (i * (nbV - 1) + j) * 4 + 1;
								paddingT[(i * (nbV - 1) + j) * 6 + 2] = vertexCount + (i * (nbV - 1) + j) * 4 + 2;
								paddingT[(i * (nbV - 1) + j) * 6 + 3] = vertexCount + (i * (nbV - 1) + j) * 4 + 2;
								paddingT[(i * (nbV - 1) + j) * 6 + 4] = vertexCount + (i * (nbV - 1) + j) * 4 + 3;
								paddingT[(i * (nbV - 1) + j) * 6 + 5] = vertexCount + (i * (nbV - 1) + j) * 4;

								backgroundColors[(i * (nbV - 1) + j) * 4] = Color.white;
								backgroundColors[(i * (nbV - 1) + j) * 4 + 1] = Color.white;
								backgroundColors[(i * (nbV - 1) + j) * 4 + 2] = Color.white;
								backgroundColors[(i * (nbV - 1) + j) * 4 + 3] = Color.white;

							}
						}
                        
						// padding vertices
						
						vertices.AddRange(paddingV);
						uvs.AddRange(paddingUV);
						triangles.AddRange(paddingT);
						colors.AddRange(backgroundColors);
					}
					
					// Tile the edges pixel based
					if(tileEdges)
					{
						Vector3 [] paddingV = new Vector3[4 * (nbH - 1)];
						Vector2 [] paddingUV = new Vector2[4 * (nbH - 1)];
						int [] paddingT = new int[6 * (nbH - 1)];
						Color [] backgroundColors = new Color[4 * (nbH - 1)];
						
						
						int vertexCount = vertices.Count;
						
						//Top border(0 to 3)
						for(int i = 0; i < nbH-1; i++)
						{
							//Bottom left
							paddingV[i * 4] = new Vector3(gridH[i], y1);
							//Top left
							paddingV[i * 4 + 1] = new Vector3(gridH[i], y2);
							//Top right
							paddingV[i * 4 + 2] = new Vector3(gridH[i + 1], y2);
							//Bottom right
							paddingV[i * 4 + 3] = new Vector3(gridH[i+1], y1);
							
							//Bottom left
							paddingUV[i * 4] = new Vector2(u2, v1);
							//Top left
							paddingUV[i * 4 + 1] = new Vector2(u2, v2);
							//Top right
							paddingUV[i * 4 + 2] = new Vector2(i < nbH - 2 ? u3 : endU, v2);
							//Bottom right
							paddingUV[i * 4 + 3] = new Vector2(i < nbH - 2 ? u3 : endU, v1);
							
							//0,1,2
							//0,2,3
							//Bottom left
							paddingT[i * 6] = vertexCount + i * 4;
							//Top left
							paddingT[i * 6 + 1] = vertexCount + i * 4 + 1;
							//Top right
							paddingT[i * 6 + 2] = vertexCount + i * 4 + 2;
							//Top right
							paddingT[i * 6 + 3] = vertexCount + i * 4 + 2;
							//Bottom right
							paddingT[i * 6 + 4] = vertexCount + i * 4 + 3;
							//Bottom left
							paddingT[i * 6 + 5] = vertexCount + i * 4;

							backgroundColors[i * 4] = Color.white;
							backgroundColors[i * 4 + 1] = Color.white;
							backgroundColors[i * 4 + 2] = Color.white;
							backgroundColors[i * 4 + 3] = Color.white;
						}
                        
						// Tile the top edge pixel based
						vertices.AddRange(paddingV);
						uvs.AddRange(paddingUV);
						triangles.AddRange(paddingT);
						colors.AddRange(backgroundColors);
						
						paddingV = new Vector3[4 * (nbH - 1)];
						paddingUV = new Vector2[4 * (nbH - 1)];
						paddingT = new int[6 * (nbH - 1)];
						backgroundColors = new Color[4 * (nbH - 1)];
						
						
						vertexCount = vertices.Count;
						
						
						//Bottom border
						for(int i = 0; i < nbH-1; i++)
						{
							//Bottom left
							paddingV[i * 4] = new Vector3(gridH[i], y3);
							//Top left
							paddingV[i * 4 + 1] = new Vector3(gridH[i], y4);
							//Top right
							paddingV[i * 4 + 2] = new Vector3(gridH[i + 1], y4);
							//Bottom right
							paddingV[i * 4 + 3] = new Vector3(gridH[i+1], y3);
							
							//Bottom left
							paddingUV[i * 4] = new Vector2(u2, v3);
							//Top left
							paddingUV[i * 4 + 1] = new Vector2(u2, v4);
							//Top right
							paddingUV[i * 4 + 2] = new Vector2(i < nbH - 2 ? u3 : endU, v4);
							//Bottom right
							paddingUV[i * 4 + 3] = new Vector2(i < nbH - 2 ? u3 : endU, v3);
							
							//0,1,2
							//0,2,3
							//Bottom left
							paddingT[i * 6] = vertexCount + i * 4;
							//Top left
							paddingT[i * 6 + 1] = vertexCount + i * 4 + 1;
							//Top right
							paddingT[i * 6 + 2] = vertexCount + i * 4 + 2;
							//Top right
							paddingT[i * 6 + 3] = vertexCount + i * 4 + 2;
							//Bottom right
							paddingT[i * 6 + 4] = vertexCount + i * 4 + 3;
							//Bottom left
							paddingT[i * 6 + 5] = vertexCount + i * 4;

							backgroundColors[i * 4] = Color.white;
							backgroundColors[i * 4 + 1] = Color.white;
							backgroundColors[i * 4 + 2] = Color.white;
							backgroundColors[i * 4 + 3] = Color.white;
						}
                        
						
						// padding on top
						vertices.AddRange(paddingV);
						uvs.AddRange(paddingUV);
						triangles.AddRange(paddingT);
						colors.AddRange(backgroundColors);
						
						//Left border
						paddingV = new Vector3[4 * (nbV - 1)];
						paddingUV = new Vector2[4 * (nbV - 1)];
						paddingT = new int[6 * (nbV - 1)];
						backgroundColors = new Color[4 * (nbV - 1)];
						
						
						vertexCount = vertices.Count;
						
						for(int i = 0; i < nbV-1; i++)
						{
							//Bottom left
							paddingV[i * 4] = new Vector3(x1, gridV[i]);
							//Top left
							paddingV[i * 4 + 1] = new Vector3(x1, gridV[i+1]);
							//Top right
							paddingV[i * 4 + 2] = new Vector3(x2, gridV[i + 1]);
							//Bottom right
							paddingV[i * 4 + 3] = new Vector3(x2, gridV[i]);
							
							//Bottom left
							paddingUV[i * 4] = new Vector2(u1, v2);
							//Top left
							paddingUV[i * 4 + 1] = new Vector2(u1, i < nbV - 2 ? v3 : endV);
							//Top right
							paddingUV[i * 4 + 2] = new Vector2(u2, i < nbV - 2 ? v3 : endV);
							//Bottom right
							paddingUV[i * 4 + 3] = new Vector2(u2, v2);
							
							//0,1,2
							//0,2,3
							//Bottom left
							paddingT[i * 6] = vertexCount + i * 4;
							//Top left
							paddingT[i * 6 + 1] = vertexCount + i * 4 + 1;
							//Top right
							paddingT[i * 6 + 2] = vertexCount + i * 4 + 2;
							//Top right
							paddingT[i * 6 + 3] = vertexCount + i * 4 + 2;
							//Bottom right
							paddingT[i * 6 + 4] = vertexCount + i * 4 + 3;
							//Bottom left
							paddingT[i * 6 + 5] = vertexCount + i * 4;

							backgroundColors[i * 4] = Color.white;
							backgroundColors[i * 4 + 1] = Color.white;
							backgroundColors[i * 4 + 2] = Color.white;
							backgroundColors[i * 4 + 3] = Color.white;
						}
                        
						// padding on the left
						vertices.AddRange(paddingV);
						uvs.AddRange(paddingUV);
						triangles.AddRange(paddingT);
						colors.AddRange(backgroundColors);
						
						//Right border
						paddingV = new Vector3[4 * (nbV - 1)];
						paddingUV = new Vector2[4 * (nbV - 1)];
						paddingT = new int[6 * (nbV - 1)];
						backgroundColors = new Color[4 * (nbV - 1)];
						
						
						vertexCount = vertices.Count;
						
						for(int i = 0; i < nbV-1; i++)
						{
							//Bottom left
							paddingV[i * 4] = new Vector3(x3, gridV[i]);
							//Top left
							paddingV[i * 4 + 1] = new Vector3(x3, gridV[i+1]);
							//Top right
							paddingV[i * 4 + 2] = new Vector3(x4, gridV[i + 1]);
							//Bottom right
							paddingV[i * 4 + 3] = new Vector3(x4, gridV[i]);
							
							//Bottom left
							paddingUV[i * 4] = new Vector2(u3, v2);
							//Top left
							paddingUV[i * 4 + 1] = new Vector2(u3, i < nbV - 2 ? v3 : endV);
							//Top right
							paddingUV[i * 4 + 2] = new Vector2(u4, i < nbV - 2 ? v3 : endV);
							//Bottom right
							paddingUV[i * 4 + 3] = new Vector2(u4, v2);
							
							//0,1,2
							//0,2,3
							//Bottom left
							paddingT[i * 6] = vertexCount + i * 4;
							//Top left
							paddingT[i * 6 + 1] = vertexCount + i * 4 + 1;
							//Top right
							paddingT[i * 6 + 2] = vertexCount + i * 4 + 2;
							//Top right
							paddingT[i * 6 + 3] = vertexCount + i * 4 + 2;
							//Bottom right
							paddingT[i * 6 + 4] = vertexCount + i * 4 + 3;
							//Bottom left
							paddingT[i * 6 + 5] = vertexCount + i * 4;

							backgroundColors[i * 4] = Color.white;
							backgroundColors[i * 4 + 1] = Color.white;
							backgroundColors[i * 4 + 2] = Color.white;
							backgroundColors[i * 4 + 3] = Color.white;
						}
                        
						// padding on the right
						vertices.AddRange(paddingV);
						uvs.AddRange(paddingUV);
						triangles.AddRange(paddingT);
						colors.AddRange(backgroundColors);
					}
											
					mesh.vertices = vertices.ToArray();
					mesh.uv = uvs.ToArray();
					mesh.triangles = triangles.ToArray();

					mesh.colors = colors.ToArray();
                }
			}

			// Simple pixel based
			if((!tileEdges && !tileBackground) || gridWidth <= 0 || gridHeight <= 0)
			{
				
				x1 *= worldRatio.x;
				x2 *= worldRatio.x;
				x3 *= worldRatio.x;
				x4 *= worldRatio.x;
				
				y1 *= worldRatio.y;
				y2 *= worldRatio.y;
				y3 *= worldRatio.y;
				y4 *= worldRatio.y;
				
				// Set the mesh component
				Vector3[] verticess = new Vector3[]
				{
					new Vector3(x1, y1),
					new Vector3(x2, y1),
					new Vector3(x3, y1),
					new Vector3(x4, y1),

					new Vector3(x1, y2),
					new Vector3(x2, y2),
					new Vector3(x3, y2),
					new Vector3(x4, y2),

					new Vector3(x1, y3),
					new Vector3(x2, y3),
					new Vector3(x3, y3),
					new Vector3(x4, y3),

					new Vector3(x1, y4),
					new Vector3(x2, y4),
					new Vector3(x3, y4),
					new Vector3(x4, y4)
				};
				Vector2[] uvss = new Vector2[]
				{
					new Vector2(u1, v1),
					new Vector2(u2, v1),
					new Vector2(u3, v1),
					new Vector2(u4, v1),

					new Vector2(u1, v2),
					new Vector2(u2, v2),
					new Vector2(u3, v2),
					new Vector2(u4, v2),
					
					new Vector2(u1, v3),
					new Vector2(u2, v3),
					new Vector2(u3, v3),
					new Vector2(u4, v3),

					new Vector2(u1, v4),
					new Vector2(u2, v4),
					new Vector2(u3, v4),
					new Vector2(u4, v4)
				};
				int[] triangless = new int[]
				{
					0, 4, 5, 5, 1, 0,
					1, 5, 6, 6, 2, 1,
					2, 6, 7, 7, 3, 2,
					4, 8, 9, 9, 5, 4,
					5, 9, 10, 10, 6, 5,
					6, 10, 11, 11, 7, 6,
					8, 12, 13, 13, 9, 8,
					9, 13, 14, 14, 10, 9,
					10, 14, 15, 15, 11, 10
				};

				Color[] colors = new Color[]
				{
					Color.white,
					Color.white,
					Color.white,
					Color.white,
					
					Color.white,
					Color.white,
					Color.white,
					Color.white,
					
					Color.white,
					Color.white,
					Color.white,
					Color.white,
					
					Color.white,
					Color.white,
					Color.white,
					Color.white
				};

				mesh.vertices = verticess;
				mesh.uv = uvss;
				mesh.triangles = triangless;
				mesh.colors = colors;
			}

            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            mesh.Optimize();

			if(useAtlas)
            {
                if(_material != null && !guiScript.atlas.materials.Contains(_material))
                {
                    DestroyImmediate(_material);
                }
                _material = guiScript.atlas.materials[guiScript.atlas.textures.IndexOf(texture)];
            }
            else if(_material == null)
            {
				_material = new Material(material);
				if(!Application.isPlaying)
					_material.hideFlags = HideFlags.HideAndDontSave;
            }

			_material.mainTexture = texture;
			_material.mainTextureOffset = Vector2.zero;

			// Set the mesh renderer component
			MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
            if(!renderer)
            {
                renderer = gameObject.AddComponent<MeshRenderer>();
            }

			renderer.material = _material;
			
			if(isCustomCull)
			{
				SetCull(cullRect, cullFade);
			}
		}
		
		
		// Create the collider
		CreateCollider();
	}

    internal override void AOnEnable()
    { 
        MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
        if(renderer != null)
        {
            if(_material == null)
			{
				_material = new Material(material);
				if(!Application.isPlaying)
					_material.hideFlags = HideFlags.HideAndDontSave;

				renderer.material = _material;
            }

            if(state != null)
            {
                SetTexture();
            }

            if(isCustomCull)
            {
                SetCull(cullRect, cullFade);
            }
        }
    }

    internal override void AOnDisable()
    {
        if(!useAtlas && _material != null)
        {
	        DestroyImmediate(_material);
        }
    }
}
