/*
 * A list entry shows its look each frame and keeps its chosen flag, isOn, in step with its list.
 * Init walks up from the entry to its scroll panel, then to the list, and notes a combobox if the
 * list sits directly under one. It then registers for pointer raycasts, for clicks made on
 * entries, and for the list's selection message. Init expects both a scroll panel and a list above
 * the entry.
 */
using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.FSM;


[Group("Layout/ListItem")]
public class ListItemScript : StyleScript {
    // instances ------------------------------
    private ListScript list;
    private ScrollPanelScript scrollPanel;
    private ComboboxScript combobox;

    /// <summary>
    /// Without a collider this stays true, so the entry always reacts to the mouse. With a collider
    /// it is set only when a raycast passes through the entry to the scroll panel.
    /// </summary>
    private bool isInput;
    /// <summary>
    /// Position in the list. OnListSelSet compares it with list.sel, and OnListItem writes it to
    /// list.activeSel.
    /// </summary>
    internal int index = -1;

    // constructor ------------------------------
    /// <summary>
    /// Intializes a new instance of the ListItem class.
    /// </summary>
    public ListItemScript()
    {
    }

    // public methods ------------------------------
    public override void Parse(LayoutScript _parent, bool doParent = true)
    {
        type = LayoutType.ListItem;

        base.Parse(_parent, true);

        textScript = transform.GetComponentInChildren<TextScript>();

        ParseChildren();
    }

    public override void Init()
    {
        scrollPanel = (ScrollPanelScript)FindParentOfType(LayoutType.ScrollPanel);
        list = (ListScript)scrollPanel.FindParentOfType(LayoutType.List);

        if (list.parent.type == LayoutType.Combobox)
        {
            combobox = (ComboboxScript)list.parent;
        }

        // handling input
        if (collider)
        {
            // register message
            Manager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
            // Only entries with a collider listen here, so an entry without one is never cleared
            // by another entry's click, only by the list's selection message.
            Manager.MessageRegister<ListItemScript>(this, "ListItem", OnListItem);
        }
        else
            isInput = true;

        Manager.MessageRegister<ListScript>(this, list.selSetMessageName, OnListSelSet);
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected void Start()
    {
        Init();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    protected void Update()
    {
        if (usingFsm)
            if (FSMCore.IsAnyStateValid(fsmStates) == false)
                return;

        if (isInput)
        {
            if (InputManager.GetMouseButtonDown(0))
                list.isPressed = true;

            if (list.isPressed && InputManager.GetMouseButton(0))
            {
                State = isOn ? style.onActive : style.active;
                // This is sent every frame the button is held, and each listening entry turns isOn
                // on or off by whether it is the sender.
                Manager.MessageCall<ListItemScript>(this, "ListItem", this);
            }
            else
                State = isOn ? style.onHover : style.hover;

            // The flag is cleared each frame, so the entry counts as under the pointer only while
            // raycasts keep reaching it.
            if(collider)
                isInput = false;
        }
        else
            State = isOn ? style.onNormal : style.normal;
    }

    // private methods ------------------------------
    private void OnRaycast(RaycastHit hit, Transform hitedTransform)
    {
        if (hitedTransform == _transform)
        {
            RaycastHit _hit;
            // Casting from the hit point against the surface normal finds the collider behind the
            // entry.
            bool isHit = Physics.Raycast(hit.point, -hit.normal, out _hit, float.PositiveInfinity);

            if (isHit)
            {
                LayoutScript script = _hit.collider.GetComponent<LayoutScript>();

                if(
                        // just input the list
                        script == scrollPanel ||
                        // or in the combobox
                        (combobox != null &&
                        (script == combobox || (script != null && script.parent == combobox)))
                  )
                {
                    // Only a hit on the scroll panel enables input. Combobox hits are passed on
                    // unchanged.
                    if (script == scrollPanel)
                        isInput = true;

                    Manager.MessageCall<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", _hit, _hit.collider.transform);
                }
            }
        }
    }

    private void OnListItem(ListItemScript listItem)
    {
        if (listItem == this)
        {
            isOn = true;
            list.activeSel = index;
        }
        else
            isOn = false;
    }

    private void OnListSelSet(ListScript list)
    {
        if (index == list.sel)
            isOn = true;
        else
            isOn = false;
    }
}
