/*
 * Tracks the active GUI camera and turns touches into mouse events through physics raycasts. Each
 * frame, every touch is cast from MainGUICamera against its culling mask. The object hit gets
 * OnMouseDown when the touch begins and OnMouseUp when it ends, and any later touch hitting the
 * same object that frame is skipped. Only the first touch reports a hit or a miss to the message
 * Manager.
 */
using UnityEngine;
using System.Collections.Generic;
using Obvobex.AGUI.Message;

public class ObvobexGuiCamera : MonoBehaviour
{
    private const string OnRaycasted = "AGUI_OnSomethingRaycasted";

    private const string OnNothingRaycasted = "AGUI_OnNothingRaycasted";

    /// <summary>
    /// Holds whichever camera was enabled last. OnDisable clears it only if it still points at this
    /// camera, but OnDestroy always clears it.
    /// </summary>
    public static Camera MainGUICamera;

    /// <summary>
    /// Cleared at the start of each Update, so duplicate hits are only filtered within one frame.
    /// </summary>
    private List<GameObject> raycasted=new List<GameObject>();

    public bool clearMessageListenersOnDestroy;

    void OnEnable()
    {
        MainGUICamera = camera;
    }

    void OnDisable()
    {
        if (MainGUICamera == camera)
        {
            MainGUICamera = null;
        }
        if (clearMessageListenersOnDestroy)
        {
            Manager.ClearListeners();
        }
    }

    void OnDestroy()
    {
        MainGUICamera = null;
        if (clearMessageListenersOnDestroy)
        {
            Manager.ClearListeners();
        }
    }

    private RaycastHit _hit;

    private Ray _ray;

    void Update()
    {
        raycasted.Clear();
        for (int i = 0; i < Input.touchCount; i++)
        {
            _ray = MainGUICamera.ScreenPointToRay(Input.touches[i].position);
            if (Physics.Raycast(_ray, out _hit, float.PositiveInfinity, MainGUICamera.cullingMask))
            {
                GameObject obj = _hit.collider.gameObject;
                if (raycasted.Contains(obj))
                {
                    continue;
                }
                raycasted.Add(obj);
                if (Input.touches[i].phase == TouchPhase.Began)
                {
                    obj.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
                }
                else if (Input.touches[i].phase == TouchPhase.Ended)
                {
                    obj.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                }
                // Only touch 0 sends the hit message, passing the RaycastHit and the collider's
                // transform.
                if (i == 0)
                {
                    Manager.MessageCall(this, OnRaycasted, _hit, _hit.collider.transform);
                }
                continue;
            }
            if (i == 0)
            {
                Manager.MessageCall(this, OnNothingRaycasted);
            }
        }
    }

}
