/*
 * Moves the camera along a Bezier curve found beside the player, driven by a zoom value
 * m_currentDelta between 0 and 1. A two-finger pinch or the mouse wheel sets that value. Each
 * LateUpdate places the camera at that fraction of the curve length, blends rotation between the
 * far and aim points, and broadcasts the value. Toggling sight mode swaps between separately
 * remembered values for the aim and around views. A defeat message stops input, but positioning
 * continues.
 */
using Obvobex.Vizio.Runtime;
using UnityEngine;
using Obvobex.AGUI.FSM;
using static Obvobex.AGUI.FSM.FSM2VisualStudio;
using Obvobex.AGUI.Message;
using Manager = Obvobex.AGUI.Message.Manager;


public class TwoFingersZoom : MonoBehaviour
{

    public Transform positionFar;
    public Transform positionAim;
    public float pinchRatio = 0.005f;
    public float minFov = 10.0f;
    public float maxFov = 50.0f;
    private readonly string _mouseScrollWheel = "Mouse ScrollWheel";

    private Transform _transform;
    public float m_currentDelta;
    private ObvobexBezierCurve _curve;
    private int _startFrame;
    private bool _defeat;
    private bool _canWork;

    private float _cameraAimPos = 0;
    private float _cameraAroundPos = 0;
    private bool _shipAdded = true;

    private void Awake()
    {
        // Recorded so that sight-mode changes arriving in the same frame as Awake are ignored.
        _startFrame = Time.renderedFrameCount;
    }
	// Use this for initialization
	private void Start () 
	
	{
        Manager.MessageRegister(this, Name.Show_BeforeDefeat.ConvertToString(), OnDefeat);
        // Starts at 1, the aim end of both the curve position and the rotation blend.
        this.m_currentDelta = 1;
	    _transform = transform;

	    var curveHolder = GameObject.FindGameObjectWithTag("Player").transform.parent;
	    var farPoint = curveHolder.FindChild("CurvePoint0");
	    // With no far point assigned, one is created at the camera's current position with
	    // CurvePoint0's rotation.
	    if (positionFar == null)
	    {
	        positionFar = new GameObject("Camera position far").transform;
	        positionFar.position = _transform.position;
            positionFar.rotation = farPoint.rotation;
	    }
	    _curve = curveHolder.GetComponent<ObvobexBezierCurve>();
        _curve.autoSmooth = true;
        _curve.Init();

        // With no aim point assigned, the aim becomes CurvePoint3 and the far point becomes
        // CurvePoint0, replacing any far point created above.
        if (!positionAim)
	    {
	        if (!positionAim)
	        {
                positionAim = curveHolder.FindChild("CurvePoint3");
                positionFar = farPoint;
            }
	    }

        MessageManager.SendMsg("CAMERA/SET FAR POINT", positionFar);

        UIMessages.Sight.SightChangeStateReg(this, OnSightModeChanged, false);
        _canWork = true;
	}

    private void OnDefeat()
    {
        _defeat = true;
    }

    public void ResetToStartPos()
    {
        m_currentDelta = _curve.TestValue;
    }

    private void OnSightModeChanged(bool on)
    {
        if (Time.renderedFrameCount < _startFrame + 1)
        {
            return;
        }
        // Each branch saves the current value for the view being left and restores the other one;
        // both start at 0, so the first switch moves to the curve's start.
        if (on == false)
        {
            _cameraAimPos = m_currentDelta;
            m_currentDelta = _cameraAroundPos;
        }
        else
        {
            _cameraAroundPos = m_currentDelta;
            m_currentDelta = _cameraAimPos;
        }
    }

	// Update is called once per frame
	private void LateUpdate () {
	    if(!_canWork||UIMessages.GUI.GUIWindowsOpen) return;
	    if(!_defeat)
        {
            if (Input.touchCount == 2 && !FSMCore.GetStateCondition(Dialog.OnScreen))
            {
                float deltaMagnitudeDiff = 0f;
                Touch touchZero = Input.touches[0];
                Touch touchOne = Input.touches[1];

                if (touchZero.phase == TouchPhase.Moved ||
                    touchOne.phase == TouchPhase.Moved)
                {
                    float currentMagnitude = Vector2.Distance(touchZero.position, touchOne.position);
                    float prevMagnitude = Vector2.Distance((touchZero.position - touchZero.deltaPosition),
                        (touchOne.position - touchOne.deltaPosition));
                    float diff = currentMagnitude - prevMagnitude;
                    // Pinches are ignored unless the finger gap changed by more than minFov
                    // pixels; for example, a 40-pixel spread with pinchRatio 0.005 gives -0.2,
                    // which raises m_currentDelta by 0.2.
                    if (Mathf.Abs(diff) > minFov)
                    {
                        deltaMagnitudeDiff = diff * -pinchRatio;
                    }
                }

                m_currentDelta = Mathf.Clamp01(m_currentDelta - deltaMagnitudeDiff);
            }
            else if (!FSMCore.GetStateCondition(Dialog.OnScreen) && Input.GetAxis(_mouseScrollWheel) != 0)
            {
                    // The raw wheel axis is added directly and then clamped to 0..1.
                    m_currentDelta = Mathf.Clamp01(m_currentDelta + Input.GetAxis(_mouseScrollWheel));
            }
        }
        // Until an aim point exists, the sight camera is looked up every frame.
        if(!positionAim)
    	    {
                var aimCameraObj = GameObject.FindGameObjectWithTag("GUI_SigntCamera");
                if (aimCameraObj)
                {
                    positionAim = aimCameraObj.transform;
                }
    	    }
        
        if(camera.enabled)
	    {
			// Position clamps the value to 0.01–0.99 of the curve length, while rotation uses the
			// unclamped value; for example, 0 places the camera at 1% of the length with the far
			// rotation.
			this._transform.position = this._curve.GetInterpolatedPoint(Mathf.Clamp( m_currentDelta, 0.01f, 0.99f)*this._curve.Length);
	        this._transform.rotation = Quaternion.Lerp(positionFar.rotation, positionAim.rotation, m_currentDelta);
	    }
        // Sent every frame, even when defeated or when the camera is disabled.
        UIMessages.GUI.SendTwoFingersZoomData(this, m_currentDelta);
	}
}
