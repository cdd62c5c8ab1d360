/*
 * Lays out a bitmap-font string as pixel positions per character and builds its geometry: either
 * one combined quad mesh on this object or one child object per glyph. CalcTextDimensions walks
 * the text once, breaking lines on '\n' and, with word wrap, on width overflow. It fills the
 * per-character and per-line lists, then aligns and pivots each line. CreateContent reruns that
 * layout, places the transform, destroys existing children and feeds each rendered character to
 * CreateChar, then assigns material, clipping and an optional shadow copy. GetCharPos and
 * GetCharAtPos read the same cached lists, so they match only the text last laid out.
 */
using UnityEngine;
using System.Collections.Generic;
using ACCESS.Message;
using ACCESS.Attributes;

[Group("Text/Text")]
public class AccessTextScript : AccessLayoutScript
{
	/// <summary>
	/// Looked up in guiScript.fonts during Parse; an unknown name logs an error and Parse stops
	/// before any layout.
	/// </summary>
	public string fontName = "normal";
	public string text = string.Empty;
	/// <summary>
	/// True gives each glyph its own child GameObject and mesh; false packs all glyphs into one
	/// mesh on this object.
	/// </summary>
	public bool createCharObjs = false;
	public AlignHorizontal textAlignHorizontal = AlignHorizontal.LEFT;
	public AlignVertical textAlignVertical = AlignVertical.CENTER;
	public int tracking = 0;
	public float trackingPercents = 0.0f;
	public int leading = 0;
	public float leadingPercents = 0.0f;
	
	/// <summary>
	/// Selects which member of each pixel/percent pair Scale, Tracking, Leading and ShadowOffset
	/// use; percent values are of screen height.
	/// </summary>
	public bool usePercents = true;
	public int size = 60;
	public float sizePercents = 5.0f;
	public Color color = Color.black;
	
	public bool addShadow = false;
	public Vector2 shadowOffset = new Vector2(1, -1);
	public Vector2 shadowOffsetPercents = new Vector2(1, -1);
	public Color shadowColor = Color.black;
	
	public bool isWordWrap = false;
	public bool isTextCull = false;
	/// <summary>
	/// Multiplied by the scaled line height in SetTextCull to get the fade width in pixels on each
	/// axis.
	/// </summary>
	public Vector2 textFade = new Vector2(0.2f, 0.2f);
	
	[HideInInspector]
	public bool isEditorUnfoldText = false;
	[HideInInspector]
	public bool isEditorUnfoldShadow = false;
	
	protected AccessBmFont.FontData font = null;
	/// <summary>
	/// Per-instance copy of the font material that carries the clipping vectors; dropped when the
	/// font changes and destroyed in AOnDisable.
	/// </summary>
	protected Material _material = null;
	/// <summary>
	/// Set by SetCull and not cleared here, so CreateContent and AOnEnable keep reapplying cullRect
	/// and cullFade.
	/// </summary>
	internal bool isCustomCull = false;
	protected Rect cullRect;
	protected Vector4 cullFade;
	
	protected List<GameObject> charObjs = new List<GameObject>();
	protected string _text = null;
	
	/// <summary>
	/// One entry per character of text, including '\r', '\n' and wrap spaces, so indexes match
	/// text; unrendered entries get a zero position.
	/// </summary>
	protected List<bool> charRend = new List<bool>();
	protected List<Vector2> charPositions = new List<Vector2>();
	/// <summary>
	/// Count of true entries in charRend; sizes the combined mesh arrays at 4 vertices and 6
	/// indexes per glyph.
	/// </summary>
	protected int numRendChars = 0;
	
	protected float lineHeight = 0.0f;
	protected int numLines = 0;
	/// <summary>
	/// Index range in text of each line; a line with no characters keeps start and end at -1.
	/// </summary>
	protected List<CharRange> lineChars = new List<CharRange>();
	protected List<float> lineWidths = new List<float>();
	protected List<float> lineOffsets = new List<float>();
	
	protected Vector2 textSize = new Vector2();
	protected Vector2 pivotOffset = new Vector2();
	/// <summary>
	/// Y of the first line's origin after pivoting, shared by CalcTextDimensions, GetLinePos and
	/// GetCharAtPos.
	/// </summary>
	protected float textOffsetY = 0.0f;
		
	public AccessBmFont.FontData Font
	{
		get { return font; }
	}
	
	public void SetText(string text)
	{
		this.text = text;
		Recreate();
	}
	
	public void SetColor(Color _color)
	{
		color = _color;
		// Per-glyph objects are rebuilt; the combined mesh only has its vertex colors repainted,
		// without new layout.
		if (createCharObjs)
			Recreate();
		else
		{
			MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
			if (meshFilter)
			{
				Color[] meshColors = meshFilter.sharedMesh.colors;
				for (int i = 0; i < meshColors.Length; i++)
					meshColors[i] = color;
				meshFilter.sharedMesh.colors = meshColors;
			}
		}
	}
	
	public void SetFont(AccessBmFont.FontData _font)
	{
		// The copy was made from the old font's material, so a new font needs a new copy, made on
		// the next cull call.
		if (_material != null && _font != font)
		{
			DestroyImmediate(_material);
			_material = null;
		}
		font = _font;
	}
	
	public void SetCull(Rect rect, Vector4 fade)
	{
	    isCustomCull = true;
		cullRect = rect;
		cullFade = fade;
		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if (meshRenderer != null && font != null)
		{
			if (_material == null)
			{
				_material = new Material(font.material);
				if (!Application.isPlaying)
					_material.hideFlags = HideFlags.HideAndDontSave;
			}
			// Fade and border go to the shader in 0..1 screen units with y flipped; on a 1000x800
			// screen a rect x 100..300, y 200..400 gives border (0.1, 0.5, 0.3, 0.75).
			Vector4 fadeScaled = new Vector4(fade.x / guiScript.ScreenSize.x, fade.y / guiScript.ScreenSize.y, fade.z / guiScript.ScreenSize.x, fade.w / guiScript.ScreenSize.y);
			Vector4 borderScaled = new Vector4(
				rect.xMin / guiScript.ScreenSize.x,
				(guiScript.ScreenSize.y - rect.yMax) / guiScript.ScreenSize.y,
				rect.xMax / guiScript.ScreenSize.x,
				(guiScript.ScreenSize.y - rect.yMin) / guiScript.ScreenSize.y);
			_material.SetVector("_Border", borderScaled);
			_material.SetVector("_Fade", fadeScaled);
			meshRenderer.material = _material;
		}
	}
	
	public float Scale
	{
		get
		{
			// Ratio of wanted pixel line height to the font's own: sizePercents 5 on a 1080-pixel
			// screen wants 54 px, so a font LineHeight of 72 gives 0.75. Needs font to be set.
			if (usePercents)
				return (sizePercents / 100.0f * guiScript.ScreenSize.y) / font.info.Common.LineHeight;
			else
				return (float)size / (float)font.info.Info.Size;
		}
	}
	
	public float Tracking
	{
		get
		{
			if (usePercents)
				return (trackingPercents / 100.0f * guiScript.ScreenSize.y);
			else
				return (float)tracking;
		}
	}
	
	public float Leading
	{
		get
		{
			if (usePercents)
				return (leadingPercents / 100.0f * guiScript.ScreenSize.y);
			else
				return (float)leading;
		}
	}
	
	public Vector2 ShadowOffset
	{
		get
		{
			// Both axes are taken as percent of screen height, so the offset stays the same shape
			// on any aspect ratio.
			if (usePercents)
				return new Vector2((shadowOffsetPercents.x / 100.0f * guiScript.ScreenSize.y), (shadowOffsetPercents.y / 100.0f * guiScript.ScreenSize.y));
			else
				return shadowOffset;
		}
	}
	
	public void CalcTextDimensions()
	{
		// Without a font the previous layout lists stay as they were.
		if (font == null)
			return;
		AccessBmFont.FontFile bmf = font.info;
		numRendChars = 0;
		
		charRend.Clear();
		charPositions.Clear();
		
		lineHeight = (float)bmf.Common.LineHeight;
		
		// Layout always starts with one empty line, so even empty text has one line of height and
		// one line width.
		numLines = 1;
		lineChars.Clear();
		lineChars.Add(new CharRange());
		lineWidths.Clear();
		lineOffsets.Clear();
		
		textSize = new Vector2(0, lineHeight * Scale);
		// len is the pen x on the current line and includes the tracking added after each glyph;
		// ypos drops by one line step per break.
		float len = 0.0f;
		float ypos = 0.0f;
		for (int i = 0; i < text.Length; i++)
		{
			// '\r' keeps its index slot but joins no line range and takes no width.
			if (text[i] == '\r')
			{
				charRend.Add(false);
				charPositions.Add(new Vector2());
				continue;
			}
			bool flag1 = false;
			// Wrapping needs a positive rect width; otherwise only '\n' breaks lines.
			if (isWordWrap && rect.width > 0)
			{
				// A space breaks the line if it overflows itself, or if the word after it (up to
				// the next space or '\n') would overflow when added. With width 100, len 60, space
				// 10, word 40 and no tracking, 110 > 100 breaks at the space.
				if (text[i] == ' ')
				{
					float len2 = len + bmf.GetChar(text[i]).XAdvance * Scale;
					if (len2 > rect.width)
					{
						flag1 = true;
					}
					else
					{
						len2 += Tracking;
						for (int j = i + 1; j < text.Length; j++)
						{
							char t = text[j];
							if (t == ' ' || t == '\n')
								break;
							len2 += bmf.GetChar(text[j]).XAdvance * Scale;
							if (len2 > rect.width)
							{
								flag1 = true;
								break;
							}
							else
								len2 += Tracking;
						}
					}
				}
				else if ((text[i] != '\n') && ((len + bmf.GetChar(text[i]).XAdvance * Scale) > rect.width))
					flag1 = true;
			}
			if (text[i] == '\n' || flag1)
			{
				textSize.y += lineHeight * Scale + Leading;
				// The trailing tracking after the last glyph is not part of the line width.
				float lineWidth = len - Tracking;
				if (lineWidth > textSize.x)
					textSize.x = lineWidth;
				numLines++;
				lineChars.Add(new CharRange());
				lineWidths.Add(lineWidth);
				len = 0;
				ypos -= (lineHeight * Scale + Leading);
				
				// The '\n' or wrap space is stored unrendered in the line it ends (numLines - 2);
				// CharRange is a class, so editing cr changes the list entry.
				if (text[i] == '\n' || text[i] == ' ')
				{
					charRend.Add(false);
					charPositions.Add(new Vector2());
					CharRange cr = lineChars[numLines - 2];
					if (cr.start == -1)
						cr.start = i;
					cr.end = i;
					continue;
				}
			}
			AccessBmFont.FontChar fontChar = bmf.GetChar(text[i]);
			
			numRendChars++;
			
			charRend.Add(true);
			
			Vector2 charPos = new Vector2(len, ypos);
			charPositions.Add(charPos);
			
			CharRange charRange = lineChars[numLines - 1];
			if (charRange.start == -1)
				charRange.start = i;
			charRange.end = i;
			
			len += fontChar.XAdvance * Scale + Tracking;
		}
		// The last line is closed here, so lineWidths ends with numLines entries.
		float lineWidth2 = len - Tracking;
		if (lineWidth2 > textSize.x)
			textSize.x = lineWidth2;
		
		lineWidths.Add(lineWidth2);
		
		// Pivot components map -1 to 0, 0 to half and 1 to the full text size.
		pivotOffset = new Vector2((0.5f * (pivot.x + 1)) * textSize.x, (0.5f * (pivot.y + 1)) * textSize.y);
		
		// Total height less one line puts the first line at the top and the last line's origin
		// near y = 0.
		textOffsetY = (int)textSize.y - lineHeight * Scale;
		
		for (int i = 0; i < numLines; i++)
		{
			float lineWidth = lineWidths[i];
			float offsetX = 0.0f;
			if (textAlignHorizontal == AlignHorizontal.RIGHT)
				offsetX = textSize.x - lineWidth;
			else if (textAlignHorizontal == AlignHorizontal.CENTER)
				offsetX = 0.5f * (textSize.x - lineWidth);
			lineOffsets.Add(offsetX);
			// Once a glyph on the line lands at a fractional x, it and every later glyph on that
			// line are floored and then moved one pixel right, e.g. 12.4 becomes 13; x resets for
			// each line.
			int x = 0;
			for (int j = lineChars[i].start; j <= lineChars[i].end; j++)
			{
				// An empty line has start = end = -1, so the loop runs once with j = -1 and skips
				// it.
				if (j < 0)
					continue;
				Vector2 charPos = charPositions[j];
				charPos.x += offsetX - pivotOffset.x;
				charPos.y += textOffsetY - pivotOffset.y;
				if (charPos.x != Mathf.Floor(charPos.x))
					x = 1;
				charPos.x = Mathf.Floor(charPos.x);
				charPos.y = Mathf.Floor(charPos.y);
				charPos.x += x;
				charPositions[j] = charPos;
			}
		}
	}
	
	public Vector2 TextSize
	{
		get { return textSize; }
	}
	
	public float GetLineWidth(int index)
	{
		return lineWidths[index];
	}
	
	/// <summary>
	/// First line whose last index reaches charIndex; -1 when charIndex lies past every line.
	/// </summary>
	public int GetLineIndex(int charIndex)
	{
		for (int i = 0; i < numLines; i++)
		{
			if (charIndex <= lineChars[i].end)
				return i;
		}
		return -1;
	}
	
	public Vector2 GetLinePos(int index)
	{
		// Origin of line index in the same pivoted pixel space as charPositions: aligned x, and y
		// one line step lower per line.
		return new Vector2(lineOffsets[index] - pivotOffset.x, textOffsetY - (lineHeight * Scale + Leading) * index - pivotOffset.y);
	}
	
	/// <summary>
	/// Caret position before character index; index may equal text.Length for the caret after the
	/// last character.
	/// </summary>
	public Vector2 GetCharPos(int index)
	{
		if (text.Length == 0) // No symbols
			return new Vector2(lineOffsets[0] - pivotOffset.x, - pivotOffset.y);
		if (index == text.Length) // End of text
		{
			// A closing '\n' or a wrap space moves the caret to the start of the next line;
			// otherwise it sits after the last glyph's advance.
			if (text[index - 1] == '\n' || (!charRend[index - 1] && text[index - 1] == ' ')) // Last symbol is '\n' or ' '
				return GetLinePos(GetLineIndex(index - 1) + 1);
			else
			{
				Vector2 charPos = charPositions[index - 1];
				charPos.x += font.info.GetChar(text[index - 1]).XAdvance * Scale;
				return charPos;
			}
		}
		if (!charRend[index]) // Unrendered symbol
		{
			// Unrendered '\n' and space take the pen end of the glyph before them, since their own
			// slot holds a zero position.
			if (text[index] == '\n')
			{
				if (index == 0 || text[index - 1] == '\n') // Text starts with '\n' or there are adjacent symbols '\n'
					return GetLinePos(GetLineIndex(index));
				else
				{
					Vector2 charPos = charPositions[index - 1];
					charPos.x += font.info.GetChar(text[index - 1]).XAdvance * Scale;
					return charPos;
				}
			}
			else if (text[index] == ' ')
			{
				if (index == 0)
					return GetLinePos(GetLineIndex(index));
				Vector2 charPos = charPositions[index - 1];
				charPos.x += font.info.GetChar(text[index - 1]).XAdvance * Scale;
				return charPos;
			}
		}
		return charPositions[index]; // Rendered symbol
	}
	
	public int GetCharAtPos(Vector2 pos)
	{
		if (text.Length == 0)
			return 0;
		// Converts the world point into this object's local space, then into pixels of the layout.
		pos = (Vector2)_Transform().InverseTransformPoint(pos);
		pos.x /= guiScript.ratioScreenToWorld.x;
		pos.y /= guiScript.ratioScreenToWorld.y;
		int line = (int)Mathf.Ceil((textOffsetY - pivotOffset.y - pos.y) / (lineHeight * Scale + Leading));
		if (line < 0)
			line = 0;
		else if (line >= numLines)
			line = numLines - 1;
		int charIndex = 0;
		// Picks the character whose caret position is nearest by squared distance.
		float minSqrMag = 100000000;
		if (lineChars[line].start == -1)
		{
			charIndex = text.Length;
		}
		else
		{
			for (int i = lineChars[line].start; i <= lineChars[line].end; i++)
			{
				float sqrMag = (pos - GetCharPos(i)).sqrMagnitude;
				if (sqrMag < minSqrMag)
				{
					minSqrMag = sqrMag;
					charIndex = i;
				}
			}
			// On the last line the end-of-text caret also competes, so clicks past the final glyph
			// return text.Length.
			if (line == numLines - 1) // Last line
			{
				Vector2 charPos = GetCharPos(lineChars[line].end);
				charPos.x += font.info.GetChar(text[lineChars[line].end]).XAdvance * Scale;
				float sqrMag = (pos - charPos).sqrMagnitude;
				if (sqrMag < minSqrMag)
				{
					minSqrMag = sqrMag;
					charIndex = text.Length;
				}
			}
		}
		return charIndex;
	}
	
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		AccessBmFont.FontData _font = guiScript.fonts.GetFont(fontName);
		if (_font == null)
		{
			Debug.LogError("Font '" + fontName + "' not found - " + GetHierarchyPath(), gameObject);
			return;
		}
		if (_font.info == null || _font.info.Info == null)
			return;
		SetFont(_font);
		
		bool isWidthZero = false;
		bool isHeightZero = false;
		
		// A zero width or height is filled from measured text plus padding only for base.Parse and
		// restored to 0 afterwards, so the next Parse measures again.
		if (width == 0 || height == 0)
		{
			CalcTextDimensions();
			if (width == 0)
			{
				isWidthZero = true;
				width = textSize.x + PaddingLeft + PaddingRight;
			}
			if (height == 0)
			{
				isHeightZero = true;
				height = textSize.y + PaddingBottom + PaddingTop;
			}
		}
		type = AccessLayoutType.Text;
		base.Parse(_parent, doParent);
		
		if (isWidthZero)
			width = 0;
		if (isHeightZero)
			height = 0;
	}
	
	/// <summary>
	/// Builds one glyph quad from BMFont metrics; with meshData it writes into slots charIndex*4
	/// and charIndex*6 of the shared arrays and returns null, else it makes a child object.
	/// </summary>
	protected GameObject CreateChar(char c, Vector2 pos, int charIndex = 0, MeshData meshData = null, Material mat = null)
	{
		AccessBmFont.FontFile bmf = font.info;
		int texW = bmf.Common.ScaleW;
		int texH = bmf.Common.ScaleH;
		// yoffset is the font line height, so a glyph's top sits (LineHeight - YOffset) * Scale
		// above the pen y.
		int yoffset = bmf.Common.LineHeight;
		
		Vector2 ratio = guiScript.ratioScreenToWorld;
		
		Vector2 sscale = Scale * ratio;
		
		AccessBmFont.FontChar fontChar = bmf.GetChar(c);
		
		Vector3[] vertices;
		Vector2[] uv;
		Color[] colors;
		int[] triangles;
		
		int[] verts = new int[4];
		
		Vector2 pos2;
		if (meshData == null)
		{
			vertices = new Vector3[4];
			uv = new Vector2[4];
			colors = new Color[4];
			verts[0] = 0;
			verts[1] = 1;
			verts[2] = 2;
			verts[3] = 3;
			triangles = new int[] { 0, 1, 2, 2, 3, 0 };
			pos2 = new Vector2();
		}
		else
		{
			vertices = meshData.vertices;
			uv = meshData.uv;
			colors = meshData.colors;
			verts[0] = (charIndex * 4);
			verts[1] = (charIndex * 4 + 1);
			verts[2] = (charIndex * 4 + 2);
			verts[3] = (charIndex * 4 + 3);
			triangles = meshData.triangles;
			triangles[(charIndex * 6)] = verts[0];
			triangles[(charIndex * 6) + 1] = verts[1];
			triangles[(charIndex * 6) + 2] = verts[2];
			triangles[(charIndex * 6) + 3] = verts[2];
			triangles[(charIndex * 6) + 4] = verts[3];
			triangles[(charIndex * 6) + 5] = verts[0];
			pos2 = pos;
		}
		
		// Vertices go bottom-left, top-left, top-right, bottom-right; texture v is flipped because
		// BMFont Y counts down from the texture top.
		uv[verts[0]].x = (float)fontChar.X / (float)texW;
		uv[verts[0]].y = (float)(texH - fontChar.Y - fontChar.Height) / (float)texH;
		vertices[verts[0]].x = pos2.x + ((float)fontChar.XOffset) * Scale;
		vertices[verts[0]].y = pos2.y + ((float)(yoffset - fontChar.YOffset) - (float)fontChar.Height) * Scale;
		
		uv[verts[1]].x = (float)fontChar.X / (float)texW;
		uv[verts[1]].y = (float)(texH - fontChar.Y) / (float)texH;
		vertices[verts[1]].x = pos2.x + ((float)fontChar.XOffset) * Scale;
		vertices[verts[1]].y = pos2.y + (yoffset - fontChar.YOffset) * Scale;
		
		uv[verts[2]].x = (float)(fontChar.X + fontChar.Width) / (float)texW;
		uv[verts[2]].y = (float)(texH - fontChar.Y) / (float)texH;
		vertices[verts[2]].x = pos2.x + ((float)(fontChar.Width + fontChar.XOffset)) * Scale;
		vertices[verts[2]].y = pos2.y + (yoffset - fontChar.YOffset) * Scale;
		
		uv[verts[3]].x = (float)(fontChar.X + fontChar.Width) / (float)texW;
		uv[verts[3]].y = (float)(texH - fontChar.Y - fontChar.Height) / (float)texH;
		vertices[verts[3]].x = pos2.x + ((float)(fontChar.Width + fontChar.XOffset)) * Scale;
		vertices[verts[3]].y = pos2.y + ((float)(yoffset - fontChar.YOffset) - fontChar.Height) * Scale;
		
		for (int i = 0; i < 4; i++)
		{
			// Pixel positions become world units here, after Scale has been applied.
			vertices[verts[i]].x *= ratio.x;
			vertices[verts[i]].y *= ratio.y;
			colors[verts[i]] = color;
		}
		
		GameObject charObj = null;

		if (meshData == null)
		{
			// Vertices are moved to centre on half the advance and half the line height, and the
			// child is placed back by the same amount, so it lands where the combined mesh would
			// put it.
			Vector3 center = new Vector2(0.5f * fontChar.XAdvance * sscale.x, 0.5f * yoffset * sscale.y);
			
			for (int i = 0; i < 4; i++)
				vertices[verts[i]] -= center;
			
			charObj = new GameObject();
			charObj.name = c.ToString();
			charObj.layer = gameObject.layer;
			charObj.transform.parent = _Transform();
			charObj.transform.localPosition = new Vector3(pos.x * ratio.x, pos.y * ratio.y, -0.001f) + center;
			
			charObjs.Add(charObj);
			
			Mesh mesh = new Mesh();
			mesh.hideFlags = HideFlags.DontSave;
			mesh.vertices = vertices;
			mesh.uv = uv;
			mesh.triangles = triangles;
			mesh.colors = colors;
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			mesh.Optimize();
			
			MeshFilter meshFilter = charObj.AddComponent<MeshFilter>();
			meshFilter.mesh = mesh;
		
			MeshRenderer meshRenderer = charObj.AddComponent<MeshRenderer>();
			if (mat != null)
				meshRenderer.material = mat;
			else
				meshRenderer.material = font.material;
		}
		
		return charObj;
	}
	private void SetTextCull()
	{
		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if (meshRenderer != null)
		{
			if (font == null)
				return;
			AccessBmFont.FontFile bmf = font.info;
			if (_material == null)
			{
				_material = new Material(font.material);
				if (!Application.isPlaying)
					_material.hideFlags = HideFlags.HideAndDontSave;
			}
			float scale = Scale;
			// The fade width is textFade times the scaled line height: 0.2 * 72 * 0.75 gives 10.8
			// px, then normalized per axis.
			Vector4 fadeScaled = new Vector4(textFade.x * bmf.Common.LineHeight * scale / guiScript.ScreenSize.x, textFade.y * bmf.Common.LineHeight * scale / guiScript.ScreenSize.y,
				textFade.x * bmf.Common.LineHeight * scale / guiScript.ScreenSize.x, textFade.y * bmf.Common.LineHeight * scale / guiScript.ScreenSize.y);
			// The border is pushed outward by the fade on every side.
			Vector4 borderScaled = new Vector4(
				rect.xMin / guiScript.ScreenSize.x - fadeScaled.x,
				(guiScript.ScreenSize.y - rect.yMax) / guiScript.ScreenSize.y - fadeScaled.y,
				rect.xMax / guiScript.ScreenSize.x + fadeScaled.z,
				(guiScript.ScreenSize.y - rect.yMin) / guiScript.ScreenSize.y + fadeScaled.w);
			_material.SetVector("_Border", borderScaled);
			_material.SetVector("_Fade", fadeScaled);
			meshRenderer.material = _material;
		}
	}
	public override void CreateContent()
	{
		gameObject.layer = guiScript.gameObject.layer;
		Vector2 ratio = guiScript.ratioScreenToWorld;
		
		if (font == null)
			return;
		
		CalcTextDimensions();
		
		Vector2 offset = new Vector2();
		// Horizontal and vertical alignment offsets are relative to rect.center; pivotOffset is
		// added back because charPositions already had it subtracted.
		if (textAlignHorizontal == AlignHorizontal.LEFT)
			offset.x = -0.5f * rect.width;
		else if (textAlignHorizontal == AlignHorizontal.RIGHT)
			offset.x = 0.5f * rect.width - textSize.x;
		else if (textAlignHorizontal == AlignHorizontal.CENTER)
			offset.x = -0.5f * textSize.x;
		
		if (textAlignVertical == AlignVertical.BOTTOM)
			offset.y = -0.5f * rect.height;
		else if (textAlignVertical == AlignVertical.TOP)
			offset.y = 0.5f * rect.height - textSize.y;
		else if (textAlignVertical == AlignVertical.CENTER)
			offset.y = -0.5f * textSize.y;
		
		Vector3 pos = (Vector3)(rect.center + offset + pivotOffset);
		
		// The position is snapped to whole pixels and turned into a local offset from the parent's
		// pivot point through the GUI camera; z comes from zOrderInc.
		if (!isFreeTransform && guiScript != null && guiScript.enableLayouting) // Align position
		{
			pos.x = Mathf.Floor(pos.x);
			pos.y = Mathf.Floor(pos.y);
			pos.z = this._Transform().position.z;
			
			Vector2 pivotOffsetParent = new Vector2(0.5f * parent.pivot.x * parent.rect.width, 0.5f * parent.pivot.y * parent.rect.height);
			Vector3 posParent = (Vector3)(parent.rect.center + pivotOffsetParent);
			posParent.x = Mathf.Floor(posParent.x);
			posParent.y = Mathf.Floor(posParent.y);
			posParent.z = parent._Transform().position.z;
			
			Transform parentTransform = _Transform().parent;
			if (parentTransform)
			{
				_Transform().parent = parentTransform;
				Vector3 vec = guiScript.guiCamera.ScreenToWorldPoint(pos) - guiScript.guiCamera.ScreenToWorldPoint(posParent);
				vec.z = -0.001f * zOrderInc;
				_Transform().localPosition = vec;
			}
			else
			{
				Vector3 vec = guiScript.guiCamera.ScreenToWorldPoint(pos);
				vec.z = _Transform().position.z;
				_Transform().position = vec;
			}
		}
		
		font.material.mainTextureOffset = Vector2.zero;
		
		bool hadShadow = _Transform().Find("Shadow") != null;
		List<GameObject> charObjs = new List<GameObject>();
		// Children are collected first, because destroying while iterating the transform would
		// change the sequence being walked.
		foreach (Transform child in _Transform())
			charObjs.Add(child.gameObject);
		foreach (GameObject charObj in charObjs)
		{
			MeshFilter childFilter = charObj.GetComponent<MeshFilter>();
			// Only meshes marked DontSave, as this script makes them, are destroyed with their
			// objects.
			if (childFilter != null && childFilter.sharedMesh != null && (childFilter.sharedMesh.hideFlags & HideFlags.DontSave) != 0)
				DestroyImmediate(childFilter.sharedMesh);
			DestroyImmediate(charObj);
		}
		
		this.charObjs.Clear();
		
		MeshData meshData = null;
		if (!createCharObjs)
		{
			meshData = new MeshData();
			meshData.vertices = new Vector3[numRendChars * 4];
			meshData.uv = new Vector2[numRendChars * 4];
			meshData.colors = new Color[numRendChars * 4];
			meshData.triangles = new int[numRendChars * 6];
		}
		
		int charInd = 0;
		// charInd counts only rendered glyphs, so combined mesh slots are packed with no gaps for
		// '\n', '\r' or wrap spaces.
		for (int i = 0; i < text.Length; i++)
		{
			if (!charRend[i])
				continue;
			Vector3 charPos = (Vector3)charPositions[i];
			if (createCharObjs)
				CreateChar(text[i], charPos, 0);
			else
				CreateChar(text[i], charPos, charInd, meshData);
			charInd++;
		}
		
		if (!createCharObjs)
		{
			MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
			if (!meshFilter)
				meshFilter = gameObject.AddComponent<MeshFilter>();
			Mesh mesh;
			if (meshFilter.sharedMesh)
			{
				mesh = meshFilter.sharedMesh;
				// The old mesh is cleared before new arrays are set, so old triangles can't index
				// past a shorter vertex array.
				mesh.Clear();
			}
			else
			{
				mesh = new Mesh();
				meshFilter.sharedMesh = mesh;
				mesh.hideFlags = HideFlags.DontSave;
			}
			mesh.vertices = meshData.vertices;
			mesh.uv = meshData.uv;
			mesh.triangles = meshData.triangles;
			mesh.colors = meshData.colors;
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			mesh.Optimize();
		
			MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
			if (!meshRenderer)
				meshRenderer = gameObject.AddComponent<MeshRenderer>();
			// Text culling applies only in play mode; a custom cull from SetCull is used
			// otherwise.
			if (isTextCull && Application.isPlaying)
			{
				SetTextCull();
				meshRenderer.material = _material;
			}
			else if (isCustomCull)
			{
				SetCull(cullRect, cullFade);
				meshRenderer.material = _material;
			}
			else
				meshRenderer.material = font.material;
		}
		else
		{
			// In per-glyph mode this object draws nothing itself, so its own filter and renderer
			// are removed.
			MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
			if (meshFilter)
				DestroyImmediate(meshFilter);
			MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
			if (meshRenderer)
				DestroyImmediate(meshRenderer);
		}
		
		if (addShadow)
		{
			Vector3 localPos = _Transform().localPosition;
			// A text that had its shadow already stands in front, unless the layouting has just set its depth.
			if (!hadShadow || (!isFreeTransform && guiScript != null && guiScript.enableLayouting && _Transform().parent))
				_Transform().localPosition = new Vector3(localPos.x, localPos.y, localPos.z - 0.001f);
			Transform shadow = _Transform().Find("Shadow");
			GameObject obj;
			if (shadow != null)
				obj = shadow.gameObject;
			else
				obj = new GameObject("Shadow");
			obj.transform.parent = _Transform();
			Vector2 _shadowOffset = ShadowOffset;
			// The shadow sits behind the text at +0.001 in z, offset in world units.
			obj.transform.localPosition = new Vector3(_shadowOffset.x * ratio.x, _shadowOffset.y * ratio.y, 0.001f);
			if (!createCharObjs)
			{
				MeshFilter meshFilter = obj.GetComponent<MeshFilter>();
				if (!meshFilter)
					meshFilter = obj.AddComponent<MeshFilter>();
				Mesh mesh;
				if (meshFilter.sharedMesh)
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
				mesh.vertices = meshData.vertices;
				mesh.uv = meshData.uv;
				mesh.triangles = meshData.triangles;
				// The main mesh has already taken its colors, so the shared array can be repainted
				// with the shadow color.
				for (int i = 0; i < meshData.colors.Length; i++)
					meshData.colors[i] = shadowColor;
				mesh.colors = meshData.colors;
				mesh.RecalculateNormals();
				mesh.RecalculateBounds();
				mesh.Optimize();
			
				
				MeshRenderer meshRenderer = obj.GetComponent<MeshRenderer>();
				if (!meshRenderer)
					meshRenderer = obj.AddComponent<MeshRenderer>();
				Material mat = font.material;
				meshRenderer.material = mat;
			}
		}
	}
	
	void Start()
	{
		// Only a text with no layout parent rebuilds itself on start.
		if (parent == null && guiScript != null)
			Recreate();
	}
	
	internal override void AOnEnable()
	{
		// AOnDisable destroyed the copy, and a destroyed Material compares equal to null in Unity,
		// so these calls make a fresh one.
		if (isTextCull && Application.isPlaying)
			SetTextCull();
		else if (isCustomCull)
			SetCull(cullRect, cullFade);
	}
	
	internal override void AOnDisable()
	{
		if (_material != null)
			DestroyImmediate(_material);
	}
	
	[System.Serializable]
	protected class CharRange
	{
		public int start;
		public int end;
		
		public CharRange() { start = -1; end = -1; }
		public CharRange(int _start, int _end) { start = _start; end = _end; }
	}
	
	/// <summary>
	/// Arrays of the combined mesh, filled slot by slot by CreateChar.
	/// </summary>
	protected class MeshData
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public Color[] colors;
		public int[] triangles;
	}
}
