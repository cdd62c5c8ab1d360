using UnityEngine;

[Obvobex.AGUI.Attributes.Group("Layout/Scrollbars/HScrollbar Area")]
public class HScrollbarAreaScript : StyleScript
{
    #region Private Members

    private bool isInput = false;
    
    #endregion

    #region Methods

    public override void Parse(LayoutScript _parent, bool doParent = true)
    {
        if (_parent.type != LayoutType.HScrollbar)
        {
            HandleHierarchyError (LayoutType.HScrollbar);
        }

        type = LayoutType.HScrollbarArea;
        base.Parse (_parent);

        ParseChildren ();
    }
    
    void Start()
    {
        // Collider
        if (collider)
        {
            Obvobex.AGUI.Message.Manager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", new Obvobex.AGUI.Message.Manager.AllInOne<RaycastHit, Transform>(OnRaycast));
        }
        else
        {
            // If no collider - independent panel. Input always is true
            isInput = true;
        }
    }

    void Update()
    {
        // FSM		
        if (usingFsm && !Obvobex.AGUI.FSM.FSMCore.IsAnyStateValid(fsmStates)) return;
        
        if (isInput)
        {
            // CHECK PRESSED/NOT-PRESSED
            // Checking pressed
            if (InputManager.GetMouseButtonDown(0))
            {
                // Get mouse world position
                Vector2 _mouseWorld = guiScript.guiCamera.ScreenToWorldPoint(new Vector3(InputManager.mousePosition.x, InputManager.mousePosition.y, _transform.position.z));
                
                // Call click event handler
                Obvobex.AGUI.Message.Manager.MessageCall(this, "HScrollbarAreaClick", this, _mouseWorld);
            }
            
            // If with collider - reset input on update end
            // With collider isInput state updates in OnRaycast
            if (collider)
            {
                isInput = false;
            }
        }
    }
    
    #endregion
    
    #region Events

    void OnRaycast(RaycastHit hit, Transform hitedTransform)
    {
        // If hited transform is this transform, set isInput = true
        if (hitedTransform == _transform)
        {
            isInput = true;
        }
        else
        {
            isInput = false;
        }
    }

    #endregion
}
