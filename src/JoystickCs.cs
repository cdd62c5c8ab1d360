using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


[RequireComponent(typeof(GUITexture))]

// http://www.gamedev.net/topic/569071-unity-gui-2d-analog-joystick-touch/
// http://forum.unity3d.com/threads/20838-Multitouch
// http://forum.unity3d.com/threads/37844-MultiTouch-Joystick-Scripting

/// <summary>
/// INSTRUCTIONS:
/// Attach this script to a GUITexture (no transform location as it uses pixel inset).
/// Once a non-touchpad joystick is touched, a "latchedFinger" value is propogated against all other joystick objects
/// and any previous finger press that is active is sent an "end touch" phase message to clear it from trial.
/// </summary>
/// <seealso cref="http://forum.unity3d.com/threads/37844-MultiTouch-Joystick-Scripting"/>
public class JoystickCs : MonoBehaviour {

    private Boundary guiBoundary = new Boundary();   // Boundary for joystick

    public Vector2 deadZone;                        // Control when position is output

    public bool touchPad = false;                   // Do you want to use the whole screen?
    public bool fadeGUI = false;                    // Do we fade out guiTexture after touch?  

    public bool normalize = false;                  // Normalize output after the dead-zone?

    public int tapCount = -1;                       // Keep track of the number of taps; Useful for GUI button that has secondary functionality
    private int lastFingerId = -1;                  // Finger last used for this joystick
    private Rect touchZone;                         // Boundary for finger touches
    private float tapTimeWindow;                    // How much time there is left for a tap to occur
    private Vector2 fingerDownPos;                  // Where did the touch start?
    private float firstDeltaTime;

    static string joysticksTag = "joystick";
    static float tapTimeDelta = 0.3f;


    // Use this for initialization
    void Awake() {
        // Cache a reference to the GUITexture component
        gui = GetComponent<GUITexture>();

        // Check that a valid texture is defined
        if( gui.texture == null ) {
            Debug.LogError( "Joystick object requires a valid texture!" );
            gameObject.SetActive( false );
            return;
        }

        // Enumerate joysticks in the scene at startup
        // NOTE: This will only happen once per scene, no matter how many joysticks we have!
        if( !enumeratedJoysticks ) {
            try {
                GameObject[] gameObjects = GameObject.FindGameObjectsWithTag( joysticksTag );
                joysticks = new List<JoystickCs>( gameObjects.Length );
                foreach( var gameObject in gameObjects ) {
                    JoystickCs joystickObject = gameObject.GetComponent<JoystickCs>();
                    if( joystickObject == null ) {
                        throw new NullReferenceException( 
                            "Joystick gameObject found without a suitable Joystick component." );
                    }
                    joysticks.Add( joystickObject );
                }
                enumeratedJoysticks = true;
            }
            catch( Exception ex ) {
                Debug.LogError( "Error collecting Joystick objects: " + ex.Message );
                throw;
            }
        }

        // Store the default rect for the gui, so we can snap back to it
        defaultRect = gui.pixelInset;

        defaultRect.x += transform.position.x * Screen.width;
        defaultRect.y += transform.position.y * Screen.height;

        transform.position = new Vector3( 0, 0, transform.position.z );

        if( touchPad ) {
            // If a texture has been assigned, then use the rect ferom the gui as our touchZone
            touchZone = defaultRect;
        }
        else {
            guiTouchOffset.x = defaultRect.width * 0.5f;
            guiTouchOffset.y = defaultRect.height * 0.5f;
            guiCenter.x = defaultRect.x + guiTouchOffset.x;
            guiCenter.y = defaultRect.y + guiTouchOffset.y;

            guiBoundary.min.x = defaultRect.x - guiTouchOffset.x;
            guiBoundary.max.x = defaultRect.x + guiTouchOffset.x;

            guiBoundary.min.y = defaultRect.y - guiTouchOffset.y;
            guiBoundary.max.y = defaultRect.y + guiTouchOffset.y;

        }
    }

    void OnDestroy() {
        if( joysticks != null ) {
            joysticks.Remove( this );
        }
        enumeratedJoysticks = false;
    }

    void Reset() {
        try {
            gameObject.tag = joysticksTag;
        }
        catch( Exception ) {
            Debug.LogError( "The \""
                + joysticksTag
                + "\" tag has not yet been defined in the Tag Manager." );
            throw;
        }
    }

    public void Enable() {
        enabled = true;
    }

    public void Disable() {
        enabled = false;
    }

    public bool isFingerDown {
        get {
            return lastFingerId != -1;
        }
    }

    public bool isTapBegan {
        get {
            return isFingerDown
                && Input.touches.Any( t => t.fingerId == lastFingerId && t.phase == TouchPhase.Began );
        }
    }

    /// <summary>
    /// When a finger press is detected, call this to restart the joystick
    /// </summary>
    public int latchedFinger {
        set {
            if( lastFingerId == value ) {
                Restart();
            }
        }
    }

    public Vector2 position { get; private set; }  // [-1, 1] in x,y


    public void Restart() {

        gui.pixelInset = defaultRect; 	// Reset the GUI image back to its original position
        lastFingerId = -1;
        position = Vector2.zero;
        fingerDownPos = Vector2.zero;

        if( touchPad && fadeGUI ) {
            gui.color = new Color( gui.color.r,
                                    gui.color.g,
                                    gui.color.b,
                                    0.025f );
        }
    }

    // Update is called once per frame
    void Update() {
        int count = Input.touchCount;

        // Decrease how much time is left for a tap to occur
        if( tapTimeWindow > 0 ) {
            tapTimeWindow -= Time.deltaTime;
        }
        else {
            tapCount = 0;
        }

        if( count == 0 ) {
            Restart();
        }
        else {
            for( int i = 0; i < count; i++ ) {
                Touch touch = Input.GetTouch( i );
                Vector2 guiTouchPos = touch.position - guiTouchOffset;

                bool shouldLatchFinger = false;
                if( touchPad && touchZone.Contains( touch.position ) ) {
                    shouldLatchFinger = true;
                }
                else if( gui.HitTest( touch.position ) ) {
                    shouldLatchFinger = true;
                }
                if( shouldLatchFinger ) {

                    if( lastFingerId == -1 || lastFingerId != touch.fingerId ) {
                        if( touchPad ) {

                            if( fadeGUI ) {
                                gui.color = new Color( gui.color.r,
                                                        gui.color.g,
                                                        gui.color.b,
                                                        0.15f );
                            }

                            lastFingerId = touch.fingerId;
                            fingerDownPos = touch.position;
                        }

                        lastFingerId = touch.fingerId;

                        // Accumulate taps if it is within the time window
                        if( tapTimeWindow > 0 ) {
                            tapCount++;
                        }
                        else {
                            tapCount = 1;
                            tapTimeWindow = tapTimeDelta;
                        }

                        foreach( var j in joysticks ) {
                            if( j == this ) {
                                continue;
                            }
                            j.latchedFinger = touch.fingerId;
                        }
                    }
                }

                if( lastFingerId == touch.fingerId ) {

                    // Override the tap count with what the iPhone SDK reports if it is greater.
                    // This is a workaround, since the iPhone SDK does not currently track taps
                    // for multiple touches.
                    if( touch.tapCount > tapCount ) {
                        tapCount = touch.tapCount;
                    }

                    if( touchPad ) {
                        position = new Vector2( Mathf.Clamp( ( touch.position.x - fingerDownPos.x ) / ( touchZone.width / 2 ), -1, 1 ),
                                                Mathf.Clamp( ( touch.position.y - fingerDownPos.y ) / ( touchZone.height / 2 ), -1, 1 ) );
                    }
                    else {
                        gui.pixelInset = new Rect( Mathf.Clamp( guiTouchPos.x, guiBoundary.min.x, guiBoundary.max.x ),
                                                   Mathf.Clamp( guiTouchPos.y, guiBoundary.min.y, guiBoundary.max.y ),
                                                   gui.pixelInset.width,
                                                   gui.pixelInset.height );
                    }

                    if( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled ) {
                        Restart();
                    }
                }
            }
        }// touchCount == 0, Restart()

        if( !touchPad ) {
            position = new Vector2( ( ( gui.pixelInset.x + guiTouchOffset.x ) - guiCenter.x ) / guiTouchOffset.x,
                                    ( ( gui.pixelInset.y + guiTouchOffset.y ) - guiCenter.y ) / guiTouchOffset.y );
        }

        // Compensate for Dead Zones
        float magX = Mathf.Abs( position.x ),
              magY = Mathf.Abs( position.y );

        if( magX < deadZone.x ) {
            position = new Vector2( 0, position.y );
        }
        else if( normalize ) {
            position = new Vector2( Mathf.Sign( position.x )
                                    * ( magX - deadZone.x ) / ( 1f - deadZone.x ),
                                    position.y );
        }
        if( magY < deadZone.y ) {
            position = new Vector2( position.x, 0 );
        }
        else if( normalize ) {
            position = new Vector2( position.x,
                                    Mathf.Sign( position.y )
                                    * ( magY - deadZone.y ) / ( 1f - deadZone.y ) );
        }
    }

    GUITexture gui;
    Rect defaultRect;
    Vector2 guiTouchOffset;
    Vector2 guiCenter;

    static List<JoystickCs> joysticks;    // Cache enumerated joysticks
    static bool enumeratedJoysticks = false;
}
