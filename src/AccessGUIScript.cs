/*
 * Roots the layout tree in a GUI camera and keeps the screen-to-world scale that the layout
 * scripts read through guiScript. Awake runs Init, which finds the camera if none is assigned,
 * initialises fonts and atlases, parses the layout, sizes a lone text child and derives ratio from
 * the camera's pixel size and projection. Init then places the root and parses, creates and
 * initialises the children. Outside play mode Update repeats Init every frame. In play mode it
 * only recomputes the ratio and recreates the layout when the camera's pixel size changes.
 */
using UnityEngine;
using System.Xml.Serialization;
using ACCESS;
using ACCESS.Attributes;
using ACCESS.FSM;

[ ExecuteInEditMode ]
[ Group( "Layout/GUI Layout" ) ]
public class AccessGUIScript : AccessLayoutScript
{
  public Camera guiCamera;
  public GUISkin skin;
  public AccessGUIAtlas.GUIAtlas atlas;
  public AccessFontsScript fonts;
  public AccessGUIAtlasesScript guiAtlases;
	[ HideInInspector ]
	public bool isEditorUnfoldGUI;
  public bool renderRects = true;
  public bool enableLayouting = true;
  Vector2 screenSize;
  Vector2 ratio = new Vector2();

  /// <summary>
  /// Classifies the screen by its long side over its short side, so portrait and landscape match
  /// alike and the value is at least 1; each named ratio accepts values up to 0.03 above it. For
  /// 1920x1080 the value is about 1.778, which is not below 1.747 but is below 1.807, giving 16:9;
  /// anything from 1.807 up gives 1:1.
  /// </summary>
  public static Vector2 GetScreenAspectRatio()
  {
    float offset = 0.03f;
    float w = Screen.width;
    float h = Screen.height;
    float value = w > h ? w / h : h / w;
    if (value < 1.333f - offset)
    {
      return new Vector2(4, 3);
    }
    if (value < 1.333f + offset)
    {
      return new Vector2(4, 3);
    }
    if (value < 1.5f - offset)
    {
      return new Vector2(3, 2);
    }
    if (value < 1.5f + offset)
    {
      return new Vector2(3, 2);
    }
    if (value < 1.6f - offset)
    {
      return new Vector2(16, 10);
    }
    if (value < 1.6f + offset)
    {
      return new Vector2(16, 10);
    }
    if (value < 1.777f - offset)
    {
      return new Vector2(16, 9);
    }
    if (value < 1.777f + offset)
    {
      return new Vector2(16, 9);
    }
    return new Vector2(1, 1);
  }
  
  public Vector2 ScreenSize
  {
    get
    {
      return screenSize;
    }
  }

	public Vector2 ratioScreenToWorld
  {
    get
    {
      return ratio;
    }
  }

  void Init()
  {
    // Init by static gogo scipt object
    guiScript = this;

    // Init camera
    if (guiCamera == null)
    {
      AccessGuiCamera guiCam = (AccessGuiCamera)FindObjectOfType(typeof(AccessGuiCamera));
      if(guiCam == null)
      {
        Debug.LogError( "Access GUI camera not found" );
        // Without a camera nothing below runs, so fonts, atlases, ratios and children stay
        // uninitialised.
        return;
      }
      else
      {
        guiCamera = guiCam.GetComponent<Camera>();
      }
    }

    fonts.Init();
    guiAtlases.Init();

    screenSize = new Vector2(guiCamera.pixelWidth, guiCamera.pixelHeight);
      
    float aspect = screenSize.x / screenSize.y;

    type = AccessLayoutType.GUI;
    // Parsing with no parent makes this script the root of the layout tree.
    Parse(null, false);

    // Правило: Текстовик всегда один, и он , если есть, то он самый первый ребенок
    // для стилей под текст, текстовый компонент прекрепленный к айтему, выполняет роль менеджера ширины и высоты
    // навешивать его можно куда хочешь, сам он ни во что не вмешивается (уже :) )
    if ( isFreeTransform && _Transform().childCount == 1 )
    {
      AccessTextScript textScript = _Transform().GetChild( 0 ).GetComponent<AccessTextScript>();
      if ( textScript != null )
      {
        textScript.Parse( this, false );

        // A zero width or height that is not a fill is taken from the text size plus its padding.
        if ( width == 0 && !IsFillX )
        {
          rect.width = textScript.TextSize.x + textScript.PaddingLeft + textScript.PaddingRight;
        }
        if ( height == 0 && !IsFillY )
        {
          rect.height = textScript.TextSize.y + textScript.PaddingTop + textScript.PaddingBottom;
        }
      }
    }

    // Init GUI Ratios
    if(guiCamera.isOrthoGraphic)
    {
      // With orthographic size 1 the view is 2 world units tall, so ratio.y is world units per
      // pixel, and ratio.x works out the same: 800x600 gives 1.333/400 and 1/300, both about
      // 0.00333.
      guiCamera.orthographicSize = 1;
      ratio.x = guiCamera.orthographicSize * aspect / ( 0.5f * screenSize.x );
      ratio.y = guiCamera.orthographicSize / ( 0.5f * screenSize.y );

      if (isFreeTransform)
      {
        if (fill != Fill.ALL)
          CreateContent();
        else DeleteContent();
      }
      else
      {
        if (fill != Fill.ALL)
          CreateContent();
        else
        {
          // A non-free root that fills everything is moved to the world point of its rect's
          // centre, keeping its own depth.
          Vector3 pos = guiCamera.ScreenToWorldPoint(rect.center);
          pos.z = _Transform().position.z;
          _Transform().position = pos;
          DeleteContent();
        }
      }
    }
    else
    {
      guiCamera.transparencySortMode = TransparencySortMode.Orthographic;
      ratio.x = aspect / ( 0.5f * screenSize.x );
      ratio.y = 1 / ( 0.5f * screenSize.y );

      if (isFreeTransform)
      {
        if (fill != Fill.ALL)
          CreateContent();
        else DeleteContent();
      }
      else
      {
        Vector3 pos = guiCamera.transform.position;
        guiCamera.transform.position = new Vector3(pos.x, pos.y, 0);
        // At distance 1/tan(fov/2) the visible half-height is 1 world unit, so the perspective
        // ratios match the orthographic ones.
        _Transform().position = new Vector3(pos.x, pos.y, 1 / Mathf.Tan( 0.5f * guiCamera.fieldOfView * Mathf.Deg2Rad ));
                
        if (fill != Fill.ALL)
          CreateContent();
        else DeleteContent();
      }
    }

    if( skin != null )
    {
      // The atlas is looked up by the skin's name.
      atlas = guiAtlases.GetAtlas( skin.name );
    }
    
    ParseChildren();
    CreateContentChildren();
    InitChildren();
  }

  public override void Parse( AccessLayoutScript _parent, bool doParent = true )
  {
    type = AccessLayoutType.GUI;
    base.Parse(_parent, doParent);
    ParseChildren();
  }

  public override void CreateContent()
  {
    if (fill != Fill.ALL)
      base.CreateContent();
    else DeleteContent();
  }

  void Awake()
  {
    Init();
  }

  void Update()
  {
    // Outside play mode the whole setup reruns each frame, so edits show at once.
    if (!Application.isPlaying)
		Init();
	else if( guiCamera != null && ( guiCamera.pixelWidth != screenSize.x || guiCamera.pixelHeight != screenSize.y ) )
    {
      screenSize = new Vector2(guiCamera.pixelWidth, guiCamera.pixelHeight);
      if ( guiScript.ScreenSize.x % 2 != 0 )
      {
        // Odd sizes are only reported; the ratio is still recomputed.
        Debug.LogWarning( "Screen width not even : " + guiScript.ScreenSize.x );
      }

      if ( guiScript.ScreenSize.y % 2 != 0 )
      {
        Debug.LogWarning( "Screen height not even : " + guiScript.ScreenSize.y );
      }
      
      float aspect = screenSize.x / screenSize.y;

      if(guiCamera.isOrthoGraphic)
      {
        // Unlike Init, this keeps the current orthographic size rather than resetting it to 1.
        ratio.x = guiCamera.orthographicSize * aspect / ( 0.5f * screenSize.x );
        ratio.y = guiCamera.orthographicSize / ( 0.5f * screenSize.y );
      }
      else
      {
        ratio.x = aspect / ( 0.5f * screenSize.x );
        ratio.y = 1 / ( 0.5f * screenSize.y );
      }

      Recreate();
    }
  }
}
