/*
 * Lays out a string in a bitmap font as per-character pixel positions, then builds glyph quads
 * from them. The quads go either into one combined mesh on this object or into one child object
 * per character. CalcTextDimensions walks the text once, wraps lines and fills charRend,
 * charPositions, lineChars, lineWidths and lineOffsets, along with textSize, pivotOffset and
 * textOffsetY. CreateContent, GetCharPos and GetCharAtPos read those results, so they match the
 * current text only after that pass has run. Parse fetches the font through
 * GUITextScript.Instance, which every size property later reads. Culling swaps in a private copy
 * of the font material whose _Border and _Fade vectors are given as fractions of the screen.
 */
using UnityEngine;
using System.Collections.Generic;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.FSM;

[ExecuteInEditMode]
[Group("Text/Text")]
public class TextScript : LayoutScript
{
	// Properties
	public string fontName = "normal";
	public string text = string.Empty;
	/// <summary>
	/// When true, CreateContent spawns one child with its own mesh per drawn character and removes
	/// this object's MeshFilter and MeshRenderer; when false, all glyphs share one mesh here.
	/// </summary>
	public bool createCharObjs = false;
	public AlignHorizontal textAlignHorizontal = AlignHorizontal.LEFT;
	public AlignVertical textAlignVertical = AlignVertical.CENTER;
	
	/// <summary>
	/// Chooses between the pixel fields (size, tracking, leading, shadowOffset) and their Percents
	/// counterparts, as read through Scale, Tracking, Leading and ShadowOffset.
	/// </summary>
	public bool usePercents = true;
	
	/// <summary>
	/// In pixel mode Scale is size divided by the font's own Info.Size, so 60 with a 30 px font
	/// gives 2.
	/// </summary>
	public int size = 60;
	/// <summary>
	/// In percent mode Scale is this share of the screen height over the font's LineHeight: 5% of
	/// 1080 is 54 px, and with LineHeight 36 that gives 1.5.
	/// </summary>
	public float sizePercents = 5f; // % from screen height
	public int tracking = 0;
	public float trackingPercents = 0f; // % from screen height
	public int leading = 0;
	public float leadingPercents = 0f; // % from screen height
	
	public Color color = Color.black;
	
	public bool addShadow = false;
	public Vector2 shadowOffset = new Vector2( 1f, -1f);
	public Vector2 shadowOffsetPercents = new Vector2( 1f, -1f); // % from screen height
	public Color shadowColor = Color.black;
	
	public bool isWordWrap = false;
	
	// cull rect
	public bool isTextCull = false;
	/// <summary>
	/// SetTextCull multiplies these by the scaled line height; the result both widens the cull
	/// border outward and sets the fade width.
	/// </summary>
	public Vector2 textFade = new Vector2( 0.2f, 0.2f);	// x - left / right offset in lines, y - top / bottom offset in lines
	
	// editor
	[HideInInspector]
	public bool isEditorUnfoldText = false;
	[HideInInspector]
	public bool isEditorUnfoldShadow = false;
	// end editor
	
	protected List<GameObject> charObjs = new List<GameObject>();
	/// <summary>
	/// charRend and charPositions hold one entry per index of text, skipped characters included, so
	/// charRend[i] always describes text[i].
	/// </summary>
	protected List<bool> charRend = new List<bool>();
	protected List<Vector2> charPositions = new List<Vector2>();
	
	/// <summary>
	/// One inclusive index range per line; a line holding no character keeps start and end at -1.
	/// </summary>
	protected List<CharRange> lineChars = new List<CharRange>();
	protected List<float> lineWidths = new List<float>();
	/// <summary>
	/// Horizontal alignment shift of each line, measured against the widest line.
	/// </summary>
	protected List<float> lineOffsets = new List<float>();
	
	[System.Serializable]
	protected class CharRange
	{
		public int start;
		public int end;
		
		public CharRange()
		{
			start = -1;
			end = -1;
		}
		
		public CharRange( int _start, int _end)
		{
			start = _start;
			end = _end;
		}
	};
	
	/// <summary>
	/// Width of the widest line, trailing tracking excluded, and height of all lines including the
	/// leading between them.
	/// </summary>
	protected Vector2 textSize = new Vector2();
	
	protected GUITextScript guiTextScript;
	protected BmFont.FontData font;
	/// <summary>
	/// Per-instance copy of font.material, used only for culling; SetFont and AOnDisable destroy
	/// it.
	/// </summary>
	protected Material _material;
	
	protected string _text;
	
	// For getting font by name.
	public BmFont.FontData Font
	{
		get
		{
			return font;
		}
	}
	
	// Text methods
	public void SetText( string text)
	{
		this.text = text;
		Recreate();
	}
	
	public void SetColor( Color _color)
	{
		this.color = _color;
		// Per-character children each own a mesh, so the colour is applied by recreating them;
		// otherwise the vertex colours of this object's mesh are overwritten in place without any
		// relayout, and the Shadow child keeps shadowColor.
		if( createCharObjs){
			Recreate();
		}else{
			MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
			if( meshFilter){
				Color[] colors = meshFilter.sharedMesh.colors;
				for( int i=0;i<colors.Length;i++){
					colors[i] = color;
				}
				meshFilter.sharedMesh.colors = colors;
			}
		}
	}
	
	public void SetFont( BmFont.FontData _font)
	{
		// The cull copy was made from the old font's material, so it is dropped when the font
		// changes; the next cull setup copies the new font's material.
		if( _material != null && _font != font){
			DestroyImmediate( _material);
			_material = null;
		}
		font = _font;
	}
	
	internal bool isCustomCull = false;
	protected Rect cullRect;
	protected Vector4 cullFade;
	public void SetCull( Rect rect, Vector4 fade)
	{
		// Stored even when no renderer or font exists yet, so CreateContent and AOnEnable can
		// reapply this rect and fade later.
		isCustomCull = true;
		
		this.cullRect = rect;
		this.cullFade = fade;
		
		MeshRenderer meshRend = gameObject.GetComponent<MeshRenderer>();
		if( meshRend != null && font != null){
			if( _material == null){
				_material = new Material( font.material);
				if( !Application.isPlaying)
					_material.hideFlags = HideFlags.HideAndDontSave;
			}
			// Converts the fade from pixels to screen fractions, x and z over the width and y and
			// w over the height: 40 px on a 1920-wide screen becomes about 0.0208.
			Vector4 fadeScreen = new Vector4( fade.x / guiTextScript.ScreenSize.x, fade.y / guiTextScript.ScreenSize.y, fade.z / guiTextScript.ScreenSize.x, fade.w / guiTextScript.ScreenSize.y);
			// Stores the edges as xMin, y, xMax, y fractions, with y taken as ScreenSize.y minus
			// the edge: on a 1000-high screen, a rect from y 100 to 300 gives 0.7 and 0.9.
			Vector4 borderScreen = new Vector4( rect.xMin / guiTextScript.ScreenSize.x, (guiTextScript.ScreenSize.y - rect.yMax) / guiTextScript.ScreenSize.y, rect.xMax / guiTextScript.ScreenSize.x, (guiTextScript.ScreenSize.y - rect.yMin) / guiTextScript.ScreenSize.y);
			_material.SetVector( "_Border", borderScreen);
			_material.SetVector( "_Fade", fadeScreen);
			meshRend.material = _material;
		}
	}
	
	/// <summary>
	/// Factor from font units to screen pixels, used by every width, advance and glyph size; it
	/// needs both font and guiTextScript set.
	/// </summary>
	public float Scale{
		get{
			if( usePercents){
				return (sizePercents / 100f) * guiTextScript.ScreenSize.y / font.info.Common.LineHeight;
			}else{
				return (float)size / (float)font.info.Info.Size;
			}
		}
	}
	
	public float Tracking{
		get{
			if( usePercents){
				// 0.5% of a 1080 px screen adds 5.4 px after each glyph.
				return (trackingPercents / 100f) * guiTextScript.ScreenSize.y;
			}else{
				return tracking;
			}
		}
	}
	
	public float Leading{
		get{
			if( usePercents){
				// Extra gap added between lines, on top of the scaled line height.
				return (leadingPercents / 100f) * guiTextScript.ScreenSize.y;
			}else{
				return leading;
			}
		}
	}
	
	public Vector2 ShadowOffset{
		get{
			if( usePercents){
				// Both axes scale by the screen height, so equal percentages give an offset that
				// is equally long in x and y.
				return new Vector2( (shadowOffsetPercents.x / 100f) * guiTextScript.ScreenSize.y, (shadowOffsetPercents.y / 100f) * guiTextScript.ScreenSize.y);
			}else{
				return shadowOffset;
			}
		}
	}
	
	protected float lineHeight;
	protected int numLines;
	protected Vector2 pivotOffset = new Vector2();
	
	protected float textOffsetY;
	
	public void CalcTextDimensions()
	{
		// Without a font it returns with all lists left from the previous run.
		if( font == null)
			return;
		
		BmFont.FontFile file = font.info;
		
		numRendChars = 0;
		charRend.Clear();
		charPositions.Clear();
		
		lineHeight = file.Common.LineHeight;
		
		numLines = 1;
		lineChars.Clear();
		lineChars.Add( new CharRange());
		lineWidths.Clear();
		lineOffsets.Clear();
		
		// The height starts at one line, even for empty text.
		textSize = new Vector2( 0, lineHeight * Scale);
		
		// lineWidth is the pen x within the current line, trailing tracking included; lineY is the
		// pen y, starting at 0 and stepping down by one line per break.
		float lineWidth = 0f;
		float lineY = 0f;
		float currLineWidth = 0f;
		for( int i=0;i<text.Length;i++)
		{
			// The '\r' keeps its index in charRend and charPositions but is neither drawn nor
			// placed in any line range.
			if( text[i] == '\r'){
				// Skip
				charRend.Add( false);
				charPositions.Add( new Vector2());
				continue;
			}
			
			bool breakLine = false;
			
			// Wrapping only happens when the layout rect has a positive width.
			if( isWordWrap && rect.width > 0){
				// Check over the width
				if( text[i] == ' '){
					float nextWordTestWidth = lineWidth + file.GetChar(text[i]).XAdvance * Scale;
					if( nextWordTestWidth > rect.width){
						breakLine = true;
					}else{
						nextWordTestWidth += Tracking;
						
						for( int j=i+1;j<text.Length;j++){
							if( text[j] == ' ' || text[j] == '\n')
								break;
							
							nextWordTestWidth += file.GetChar( text[j]).XAdvance * Scale;
							
							if( nextWordTestWidth > rect.width){
								breakLine = true;
								break;
							}
							nextWordTestWidth += Tracking;
						}
					}
				}else if( text[i] != '\n'){
					// Any other character breaks the line only when that character alone
					// overflows, which splits a word too long to fit.
					float testWordSize = lineWidth + file.GetChar(text[i]).XAdvance * Scale;
					if( testWordSize > rect.width){
						breakLine = true;
					}
				}
			}
			
			if( text[i] == '\n' || breakLine){
				textSize.y += lineHeight * Scale + Leading;
				// lineWidth ends with the tracking added after its last glyph, which is removed to
				// get the visible width.
				currLineWidth = lineWidth - Tracking;
				if( currLineWidth > textSize.x)
					textSize.x = currLineWidth;
				
				numLines++;
				lineChars.Add( new CharRange());
				lineWidths.Add( currLineWidth);
				lineWidth = 0f;
				lineY -= lineHeight * Scale + Leading;
				
				// processing '\n' and '_' for empty lines
				if( text[i] == '\n' || text[i] == ' '){
					charRend.Add( false);
					charPositions.Add( new Vector2());
					CharRange currLineChars = lineChars[numLines - 2];
					if( currLineChars.start == -1)
						currLineChars.start = i;
					currLineChars.end = i;
					continue;
				}
			}
			
			BmFont.FontChar fontChar = file.GetChar( text[i]);
			
			// Only drawn characters count here; this count sizes the combined mesh buffers in
			// CreateContent.
			numRendChars++;
			charRend.Add( true);
			// Pen position before alignment; the pass below shifts it by the line offset,
			// textOffsetY and the pivot.
			Vector3 charPos = new Vector3( lineWidth, lineY);
			charPositions.Add( charPos);
			
			CharRange currLineChars2 = lineChars[numLines - 1];
			if( currLineChars2.start == -1)
				currLineChars2.start = i;
			currLineChars2.end = i;
			
			lineWidth += fontChar.XAdvance * Scale + Tracking;
		}
		
		currLineWidth = lineWidth - Tracking;
		if( currLineWidth > textSize.x)
			textSize.x = currLineWidth;
		lineWidths.Add( currLineWidth);
		// Maps the pivot from the -1..1 range to a share of the text size: (-1,-1) gives zero,
		// (0,0) half and (1,1) the full size.
		pivotOffset = new Vector2( 0.5f * (pivot.x + 1) * textSize.x, 0.5f * (pivot.y + 1) * textSize.y);
		
		textOffsetY = (int)textSize.y - lineHeight * Scale;
		
		// align horizontal
		for( int i=0;i<numLines;i++)
		{
			float width = lineWidths[i];
			
			float offsetX = 0f;
			if( textAlignHorizontal == AlignHorizontal.RIGHT){
				offsetX = textSize.x - width;
			}else if( textAlignHorizontal == AlignHorizontal.CENTER){
				offsetX = 0.5f * (textSize.x - width);
			}
			lineOffsets.Add( offsetX);
			
			float deltaX = 0f;
			// On an empty line start and end are both -1, so the loop runs once with j = -1, which
			// the check below skips.
			for( int j=lineChars[i].start;j<=lineChars[i].end;j++)
			{
				if( j >= 0){
					Vector2 charPos = charPositions[j];
					
					charPos.x += offsetX - pivotOffset.x;
					charPos.y += textOffsetY - pivotOffset.y;
					
					// Positions are floored to whole pixels. Once a character in the line had a
					// fractional x, deltaX stays 1 for the rest of that line, so 10.4 becomes 11.
					if( charPos.x != Mathf.Floor( charPos.x))
						deltaX = 1;
					charPos.x = Mathf.Floor( charPos.x);
					charPos.y = Mathf.Floor( charPos.y);
					
					charPos.x += deltaX;
					
					charPositions[j] = charPos;
				}
			}
		}
		// end align horizontal
	}
	
	/// <summary>
	/// Only meaningful after CalcTextDimensions has run.
	/// </summary>
	public Vector2 TextSize{
		get{
			return textSize;
		}
	}
	
	public float GetLineWidth( int index)
	{
		return lineWidths[index];
	}
	
	/// <summary>
	/// Lines are in text order, so the first line whose last index is at or after charIndex holds
	/// it. Empty lines end at -1 and never match; an index past the last range gives -1.
	/// </summary>
	public int GetLineIndex( int charIndex)
	{
		for( int i=0;i<numLines;i++){
			if( charIndex <= lineChars[i].end){
				return i;
			}
		}
		return -1;
	}
	
	public Vector2 GetLinePos( int index)
	{
		// Start of a line in the same pixel space as charPositions: its alignment offset, and
		// textOffsetY stepped down one line height plus leading per line, both minus the pivot.
		return new Vector2( lineOffsets[index] - pivotOffset.x, textOffsetY - (lineHeight * Scale + Leading) * index - pivotOffset.y);
	}
	
	/// <summary>
	/// Caret position in front of the character at index; index may equal text.Length for the caret
	/// after the last character.
	/// </summary>
	public Vector2 GetCharPos( int index)
	{
    if(text.Length == 0)
    {
      return new Vector2( lineOffsets[0] - pivotOffset.x, -pivotOffset.y);
    }

    // After a final newline or a swallowed wrap space, the caret goes to the start of the next
    // line. Otherwise it goes past the last glyph's advance: x 50 with XAdvance 10 at Scale 2
    // gives 70.
    if( index == text.Length){
      if( text[index - 1] == '\n' ||
         (!charRend[index - 1] && text[index - 1] == ' ')){
        return GetLinePos( GetLineIndex( index - 1) + 1);
      }else{
        Vector2 lastCharPos = charPositions[index - 1];
        lastCharPos.x += font.info.GetChar( text[index - 1]).XAdvance * Scale;
        return lastCharPos;
      }
    }else{
      // Undrawn characters hold a zero position, so their caret is taken from a neighbour instead.
      if( !charRend[index]){
        if( text[index] == '\n'){
          // A newline at the start or right after another newline marks an empty line, so its
          // caret is the line start.
          if( index == 0 || text[index-1] == '\n'){
            return GetLinePos( GetLineIndex( index));
          }else{
            Vector2 lastCharPos = charPositions[index - 1];
            lastCharPos.x += font.info.GetChar( text[index - 1]).XAdvance * Scale;
            return lastCharPos;
          }
        }else if( text[index] == ' '){
          if( index == 0)
            return GetLinePos( GetLineIndex( index));
          // Next char selected
          // '_text[next char]'
          Vector2 lastCharPos = charPositions[index - 1];
          lastCharPos.x += font.info.GetChar( text[index - 1]).XAdvance * Scale;
          return lastCharPos;
        }
      }
      return charPositions[index];
    }
	}
	
	/// <summary>
	/// Maps a world point to the nearest caret index, in the same pixel space GetCharPos uses.
	/// </summary>
	public int GetCharAtPos( Vector2 pos)
	{
		if(text.Length == 0)
		{
      //No characters in text
			return 0;
		}
		
		pos = transform.InverseTransformPoint( (Vector3)pos);
		
		// to avoid scaling
		pos.x /= guiScript.ratioScreenToWorld.x;
		pos.y /= guiScript.ratioScreenToWorld.y;
		
		int tryLine = (int)Mathf.Ceil( (textOffsetY - pivotOffset.y - pos.y) / (lineHeight * Scale + Leading));
		if( tryLine < 0) tryLine = 0;
		
		if( tryLine >= numLines)
			tryLine = numLines - 1;
		
		int res = 0;
		// Sentinel larger than any expected squared distance.
		float minDistSq = 1e+08f;
		
		// checking empty lines
		if( lineChars[tryLine].start == -1){
			return text.Length;
		}
		
		float currDistSq;
		// Tests every caret in the line, undrawn ones included, through GetCharPos.
		for( int i=lineChars[tryLine].start;i<=lineChars[tryLine].end;i++)
		{
      currDistSq = (pos - GetCharPos( i)).sqrMagnitude;
			if( currDistSq < minDistSq){
				minDistSq = currDistSq;
				res = i;
			}
		}
		
		// The last line also offers the caret after its final glyph, so a point right of the text
		// returns text.Length.
		if( tryLine == numLines - 1)
		{
			Vector2 lastCharPos = GetCharPos( lineChars[tryLine].end); // nonrendring ' ' char in middle of text
			lastCharPos.x += font.info.GetChar( text[lineChars[tryLine].end]).XAdvance * Scale;
			currDistSq = (pos - lastCharPos).sqrMagnitude;
			if( currDistSq < minDistSq){
				minDistSq = currDistSq;
				res = text.Length;
			}
		}
		return res;
	}
	
	protected int numRendChars = 0;
	
	/// <summary>
	/// If the font lookup fails, it logs an error and returns before base.Parse runs; a font
	/// lacking info returns with no log.
	/// </summary>
	public override void Parse( LayoutScript _parent, bool doParent = true)
	{
		guiTextScript = GUITextScript.Instance;
		
		if( guiTextScript != null){
			BmFont.FontData font = guiTextScript.GetFont( fontName);
			
			if( font == null){
				Debug.LogError( "Font not found for " + GetHierarchyPath());
				return;
			}
			
			if( font.info == null || font.info.Info == null)
				return;
			
			SetFont( font);
		}
		
		bool widthFlag = false;
		bool heightFlag = false;
		
		// A zero width or height is replaced by the measured text size during base.Parse and then
		// reset to zero, so the next Parse measures again.
		if( width == 0 || height == 0){
			CalcTextDimensions();
			if( width == 0){
				widthFlag = true;
				width = textSize.x;
			}
			if( height == 0){
				heightFlag = true;
				height = textSize.y;
			}
		}
		
		type = LayoutType.Text;
		base.Parse( _parent, doParent);
		
		if( widthFlag){
			width = 0f;
		}
		if( heightFlag){
			height = 0f;
		}
	}
	
	/// <summary>
	/// Combined mesh buffers with 4 vertices and 6 triangle indices per drawn character.
	/// </summary>
	protected class MeshData
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public Color[] colors;
		public int[] triangles;
		
		public MeshData()
		{
		}
	}
	
	/// <summary>
	/// With meshData null, it builds a standalone quad and a child object for it; otherwise it
	/// writes the quad into slots charIndex*4 and charIndex*6 of meshData and returns null.
	/// </summary>
	protected GameObject CreateChar( char c, Vector3 pos, int charIndex = 0, MeshData meshData = null, Material mat = null)
	{
		BmFont.FontFile file = font.info;
		
		int scaleW = file.Common.ScaleW;
		int scaleH = file.Common.ScaleH;
		// Unscaled font line height, an int local separate from the lineHeight field.
		int lineHeight = file.Common.LineHeight;
		
		// Scale times ratioScreenToWorld turns font units straight into world units.
		Vector2 charScale = Scale * GUITextScript.Instance.ratioScreenToWorld;
		
		BmFont.FontChar fontChar = file.GetChar( c);
		
		Vector3[] vertices;
		Vector2[] uv;
		Color[] colors;
		int[] triangles;
		
		int i0, i1, i2, i3;
		
		Vector2 charPos;
		
		if( meshData == null){
			vertices = new Vector3[4];
			uv = new Vector2[4];
			colors = new Color[4];
			
			i0 = 0;
			i1 = 1;
			i2 = 2;
			i3 = 3;
			
			// Two triangles over bottom-left, top-left, top-right, bottom-right: 0-1-2 and 2-3-0.
			triangles = new int[]{i0, i1, i2, i2, i3, i0};
			charPos = new Vector2();
		}else{
			vertices = meshData.vertices;
			uv = meshData.uv;
			colors = meshData.colors;
			
			i0 = charIndex * 4 + 0;
			i1 = charIndex * 4 + 1;
			i2 = charIndex * 4 + 2;
			i3 = charIndex * 4 + 3;
			
			triangles = meshData.triangles;
			
			triangles[ charIndex * 6 + 0] = i0;
			triangles[ charIndex * 6 + 1] = i1;
			triangles[ charIndex * 6 + 2] = i2;
			triangles[ charIndex * 6 + 3] = i2;
			triangles[ charIndex * 6 + 4] = i3;
			triangles[ charIndex * 6 + 5] = i0;
			
			charPos = pos;
		}
		
		// Left bottom
		uv[i0].x = (float)fontChar.X / scaleW;
		// The atlas counts y from the top while UV v counts from the bottom: ScaleH 256, Y 10 and
		// Height 20 put v between 226/256 and 246/256.
		uv[i0].y = (float)(scaleH - fontChar.Y - fontChar.Height) / scaleH;
		vertices[i0].x = charPos.x + fontChar.XOffset * charScale.x;
		// The glyph hangs YOffset down from the top of the line box, so its bottom sits at
		// lineHeight - YOffset - Height.
		vertices[i0].y = charPos.y + (lineHeight - fontChar.YOffset - fontChar.Height) * charScale.y;
		colors[i0] = color;
		
		// Left top
		uv[i1].x = (float)fontChar.X / scaleW;
		uv[i1].y = (float)(scaleH - fontChar.Y) / scaleH;
		vertices[i1].x = charPos.x + fontChar.XOffset * charScale.x;
		vertices[i1].y = charPos.y + (lineHeight - fontChar.YOffset) * charScale.y;
		colors[i1] = color;
		
		// Right top
		uv[i2].x = (float)(fontChar.X + fontChar.Width) / scaleW;
		uv[i2].y = (float)(scaleH - fontChar.Y) / scaleH;
		vertices[i2].x = charPos.x + (fontChar.Width + fontChar.XOffset) * charScale.x;
		vertices[i2].y = charPos.y + (lineHeight - fontChar.YOffset) * charScale.y;
		colors[i2] = color;
		
		// Right bottom
		uv[i3].x = (float)(fontChar.X + fontChar.Width) / scaleW;
		uv[i3].y = (float)(scaleH - fontChar.Y - fontChar.Height) / scaleH;
		vertices[i3].x = charPos.x + (fontChar.Width + fontChar.XOffset) * charScale.x;
		vertices[i3].y = charPos.y + (lineHeight - fontChar.YOffset - fontChar.Height) * charScale.y;
		colors[i3] = color;
		
		GameObject charObj = null;
		
		if( meshData == null){
			// Vertices move by minus delta and the object by plus delta, so the glyph stays in
			// place while the child's origin sits at the centre of the glyph cell.
			Vector3 delta = (Vector3)(new Vector2( 0.5f * fontChar.XAdvance * charScale.x, 0.5f * lineHeight * charScale.y));
			for( int i=0;i<4;i++){
				vertices[i] -= delta;
			}
			
			charObj = new GameObject();
			charObj.name = c.ToString();
			charObj.layer = gameObject.layer;
			charObj.transform.parent = this.transform;
			charObj.transform.localPosition = pos + delta;
			charObjs.Add( charObj);
			
			Mesh mesh = new Mesh();
			// DontSave is the mark CreateContent uses to find meshes it made when it destroys
			// children.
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
			
			MeshRenderer charRend = charObj.AddComponent<MeshRenderer>();
			if( mat != null)
				charRend.material = mat;
			else
				charRend.material = font.material;
		}
		
		return charObj;
	}
	
	/// <summary>
	/// Culls to this object's own rect, widened outward by a fade band. With textFade.x 0.2,
	/// LineHeight 32, scale 1 and a 1600 px screen width, the band is 0.004 of the width.
	/// </summary>
	private void SetTextCull()
	{
		MeshRenderer meshRend = gameObject.GetComponent<MeshRenderer>();
		if( meshRend != null){
			if( font == null)
				return;
			
			BmFont.FontFile file = font.info;
			
			if( _material == null){
				_material = new Material( font.material);
				if( !Application.isPlaying)
					_material.hideFlags = HideFlags.HideAndDontSave;
			}
			
			float scale = Scale;
			
			Vector4 fade = new Vector4( textFade.x * file.Common.LineHeight * scale / guiTextScript.ScreenSize.x,
			                            textFade.y * file.Common.LineHeight * scale / guiTextScript.ScreenSize.y,
			                            textFade.x * file.Common.LineHeight * scale / guiTextScript.ScreenSize.x,
			                            textFade.y * file.Common.LineHeight * scale / guiTextScript.ScreenSize.y);
			
			Vector4 borderScreen = new Vector4( rect.xMin / guiTextScript.ScreenSize.x - fade.x,
			                                    (guiTextScript.ScreenSize.y - rect.yMax) / guiTextScript.ScreenSize.y - fade.y,
			                                    rect.xMax / guiTextScript.ScreenSize.x + fade.z,
			                                    (guiTextScript.ScreenSize.y - rect.yMin) / guiTextScript.ScreenSize.y + fade.w);
			_material.SetVector( "_Border", borderScreen);
			_material.SetVector( "_Fade", fade);
			meshRend.material = _material;
		}
	}
	
	public override void CreateContent()
	{
		if( GUITextScript.Instance == null)	
			return;
		
		gameObject.layer = GUITextScript.Instance.gameObject.layer;
		
		Vector2 ratio = GUITextScript.Instance.ratioScreenToWorld;
		
		if( font == null)
			return;
		
		// Fills the positions and counts that the glyph loop and buffer sizes below rely on.
		CalcTextDimensions();
		
		Vector2 textOffset = new Vector2();
		
		// Places the text block inside rect: LEFT against its left edge, RIGHT ending at its right
		// edge, CENTER centred, with the vertical cases handled the same way. pivotOffset is added
		// back because charPositions were shifted by minus pivotOffset.
		if( textAlignHorizontal == AlignHorizontal.LEFT){
			textOffset.x = -0.5f * rect.width;
		}else if( textAlignHorizontal == AlignHorizontal.RIGHT){
			textOffset.x = 0.5f * rect.width - textSize.x;
		}else if( textAlignHorizontal == AlignHorizontal.CENTER){
			textOffset.x = -0.5f * textSize.x;
		}
		
		if( textAlignVertical == AlignVertical.BOTTOM){
			textOffset.y = -0.5f * rect.height;
		}else if( textAlignVertical == AlignVertical.TOP){
			textOffset.y = 0.5f * rect.height - textSize.y;
		}else if( textAlignVertical == AlignVertical.CENTER){
			textOffset.y = -0.5f * textSize.y;
		}
		
		Vector3 pos = (Vector3)rect.center + (Vector3)textOffset + (Vector3)pivotOffset;
		
		// With layouting, the floored screen point is turned into world space relative to the
		// parent's floored pivot point, and z comes from zOrderInc.
		if( !isStandalone && guiScript != null && guiScript.enableLayouting){
			pos.x = Mathf.Floor( pos.x);
			pos.y = Mathf.Floor( pos.y);
			pos.z = transform.position.z;
			
			Vector2 offsetParent = new Vector2( 0.5f * parent.pivot.x * parent.rect.width, 0.5f * parent.pivot.y * parent.rect.height);
			Vector3 posParent = (Vector3)parent.rect.center + (Vector3)offsetParent;
			posParent.x = Mathf.Floor( posParent.x);
			posParent.y = Mathf.Floor( posParent.y);
			posParent.z = parent.transform.position.z;
			
			Transform xparent = transform.parent;
			if( xparent){
				transform.parent = xparent;
				Vector3 localPos = guiScript.guiCamera.ScreenToWorldPoint( pos) - guiScript.guiCamera.ScreenToWorldPoint( posParent);
				localPos.z = -0.001f * zOrderInc;
				transform.localPosition = localPos;
			}else{
				Vector3 worldPos = guiScript.guiCamera.ScreenToWorldPoint( pos);
				worldPos.z = transform.position.z;
				transform.position = worldPos;
			}
		}
		
		// Set on font.material itself, not on the _material copy.
		font.material.mainTextureOffset = new Vector2( 0.5f / font.material.mainTexture.width, -0.5f / font.material.mainTexture.height);
		
		// Checked before the loop below destroys every child, the Shadow one included.
		bool hadShadow = transform.Find( "Shadow") != null;
		List<GameObject> destroyObjs = new List<GameObject>();
		// Children are collected first because destroying them while iterating the transform would
		// change the list being walked.
		foreach( Transform t in transform)
			destroyObjs.Add( t.gameObject);
		foreach( GameObject t in destroyObjs){
			MeshFilter childFilter = t.GetComponent<MeshFilter>();
			// Only meshes flagged DontSave, the ones made here, are destroyed with their objects.
			if( childFilter && childFilter.sharedMesh && childFilter.sharedMesh.hideFlags == HideFlags.DontSave)
				DestroyImmediate( childFilter.sharedMesh);
			DestroyImmediate( t);
		}
		charObjs.Clear();
		
		MeshData meshData = null;
		
		if( !createCharObjs){
			// Buffers are sized from numRendChars, which matches the glyph loop, since curGlyph
			// grows only on drawn characters.
			meshData = new MeshData();
			
			meshData.vertices = new Vector3[numRendChars * 4];
			meshData.uv = new Vector2[numRendChars * 4];
			meshData.colors = new Color[numRendChars * 4];
			meshData.triangles = new int[numRendChars * 6]; 
		}
		
		// Generate glyphs
		int curGlyph = 0;
		
		for( int i=0;i<text.Length;i++){
			if( !charRend[i])
				continue;
			
			Vector3 charPos = charPositions[i];
			
			if( createCharObjs){
				// Pixel positions are scaled to world units; z -0.001 puts glyphs just in front of
				// this object.
				CreateChar( text[i], new Vector3( charPos.x * ratio.x, charPos.y * ratio.y, -0.001f));
			}else{
				CreateChar( text[i], new Vector3( charPos.x * ratio.x, charPos.y * ratio.y, -0.001f), curGlyph, meshData);
			}
			
			curGlyph++;
		}
		
		if( !createCharObjs){
			MeshFilter newFilter = gameObject.GetComponent<MeshFilter>();
			if( !newFilter){
				newFilter = gameObject.AddComponent<MeshFilter>();
			}
			
			Mesh mesh;
			// During play the existing mesh is cleared and reused; in the editor it is replaced,
			// and the old one is destroyed only if it carries DontSave.
			if( Application.isPlaying && newFilter.sharedMesh){
				mesh = newFilter.sharedMesh;
				mesh.Clear();
			}else{
				if( newFilter.sharedMesh && newFilter.sharedMesh.hideFlags == HideFlags.DontSave)
					DestroyImmediate( newFilter.sharedMesh);
				mesh = new Mesh();
				newFilter.sharedMesh = mesh;
				mesh.hideFlags = HideFlags.DontSave;
			}
			
			mesh.vertices = meshData.vertices;
			mesh.uv = meshData.uv;
			mesh.triangles = meshData.triangles;
			mesh.colors = meshData.colors;
			
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			mesh.Optimize();
			
			MeshRenderer newRend = gameObject.GetComponent<MeshRenderer>();
			if( !newRend)
				newRend = gameObject.AddComponent<MeshRenderer>();
			
			Material mat;
			// Text culling applies only during play; the custom cull comes next, and otherwise the
			// font's own material is used.
			if( isTextCull && Application.isPlaying){
				SetTextCull();
				mat = _material;
			}else if( isCustomCull){
				SetCull( cullRect, cullFade);
				mat = _material;
			}else{
				mat = font.material;
			}
			
			newRend.material = mat;
		}else{
			// In per-character mode this object's own filter and renderer are removed, so only the
			// children draw.
			MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
			if( (bool)meshFilter){
				DestroyImmediate( meshFilter);
			}
			MeshRenderer meshRend = gameObject.GetComponent<MeshRenderer>();
			if( (bool)meshRend){
				DestroyImmediate( meshRend);
			}
		}
		
		if( addShadow){
			Vector3 oldPos = transform.localPosition;
			// A text that had its shadow already stands in front, unless the layouting has just set its depth.
			if( !hadShadow || ( !isStandalone && guiScript != null && guiScript.enableLayouting && transform.parent))
				transform.localPosition = new Vector3(oldPos.x, oldPos.y, oldPos.z - 0.001f);
			
			Transform shadowChild = transform.Find( "Shadow");
			GameObject shadowObj;
			if( shadowChild != null){
				shadowObj = shadowChild.gameObject;
			}else{
				shadowObj = new GameObject( "Shadow");
			}
			shadowObj.transform.parent = transform;
			Vector2 shadowOffset = ShadowOffset;
			// The shadow sits at ShadowOffset and 0.001 behind the text in local z.
			shadowObj.transform.localPosition = new Vector3( shadowOffset.x * ratio.x, shadowOffset.y * ratio.y, 0.001f);
			
			// Generate glyphs
			if( !createCharObjs){
				MeshFilter newFilter = shadowObj.GetComponent<MeshFilter>();
				if( !newFilter){
					newFilter = shadowObj.AddComponent<MeshFilter>();
				}
				
				Mesh mesh;
				if( Application.isPlaying && newFilter.sharedMesh){
					mesh = newFilter.sharedMesh;
					mesh.Clear();
				}else{
					mesh = new Mesh();
					newFilter.sharedMesh = mesh;
					mesh.hideFlags = HideFlags.DontSave;
				}
				
				mesh.vertices = meshData.vertices;
				mesh.uv = meshData.uv;
				mesh.triangles = meshData.triangles;
				// Recolours the shared buffer after the main mesh has been given its colours.
				for( int i=0;i<meshData.colors.Length;i++){
					meshData.colors[i] = shadowColor;
				}
				mesh.colors = meshData.colors;
				
				mesh.RecalculateNormals();
				mesh.RecalculateBounds();
				mesh.Optimize();
				
				MeshRenderer newRend = shadowObj.GetComponent<MeshRenderer>();
				if( !newRend)
					newRend = shadowObj.AddComponent<MeshRenderer>();
				
				Material mat;
				// The shadow draws with the font's plain material, never with the cull copy.
				mat = font.material;
				
				newRend.material = mat;
			}
		}
	}
	
	bool isInited = false;
	/// <summary>
	/// Start and Init share the isInited guard, so a standalone text is recreated once at setup,
	/// whichever runs first.
	/// </summary>
	public void Start()
	{
		if( isInited)
			return;
		Init();
	}
	
	public void Init()
	{
		if( isInited)
			return;
		isInited = true;
		if( isStandalone){
			Recreate();
		}
	}
	
	private void Update()
	{
		// In the editor a standalone text is recreated every frame; during play it happens only
		// while isRecreate is set.
		if( !Application.isPlaying){
			if( isStandalone){
				Recreate();
			}
		}else{
			if( isRecreate){
				Recreate();
			}
		}
	}
	
	/// <summary>
	/// Reapplies the cull material with the same precedence as CreateContent.
	/// </summary>
	internal override void AOnEnable()
	{
		if( isTextCull && Application.isPlaying){
			SetTextCull();
		}else if( isCustomCull){
			SetCull( cullRect, cullFade);
		}
	}
	
	internal override void AOnDisable()
	{
		if( _material != null){
			DestroyImmediate( _material);
		}
	}
}
