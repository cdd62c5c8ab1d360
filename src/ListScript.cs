/*
 * Keeps a list widget's rows in step with its item strings. Parse sizes the list to show up to
 * numItemsShown rows, then creates or destroys row objects until there is one per item. It writes
 * each row's index, on-state and text, lays out the children, and then culls every item against
 * the scroll panel. Selection changes from input are committed in Update on mouse release and
 * announced through selChangedMessageName, while setting Selection from code announces
 * selSetMessageName.
 */
using UnityEngine;
using System.Collections.Generic;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.FSM;

[Group("Layout/List")]
public class ListScript : StyleScript {
  public int sel;

  public string selChangedMessageName;
  public string selSetMessageName;

  public int numItemsShown;

  public GameObject listRowPrefab;

  [HideInInspector]
  public bool isEditorUnfoldList;
  [HideInInspector]
  public bool isEditorUnfoldItems;
  [HideInInspector]
  public bool isNumItemsEdited;
  [HideInInspector]
  public int numItems;

  internal bool isPressed;

  public List<string> items = new List<string>();

  /// <summary>
  /// Starts at -1. The Selection setter keeps it equal to sel, so a later release does not report a
  /// change.
  /// </summary>
  internal int activeSel = -1;

  public int Selection {
    get {
      return sel;
    }
    set {
      // Only values below items.Count are taken; any other value leaves sel, activeSel and the
      // message untouched.
      if (value < items.Count) {
        sel = activeSel = value;
        Manager.MessageCall(this, selSetMessageName, this);
      }
    }
  }

  override public void Parse(LayoutScript _parent, bool doParent = true) {
    var scrollView = GetComponentInChildren<ScrollViewScript>();
    var panel = scrollView.GetComponentInChildren<ScrollPanelScript>();

    // Example: row height 20, ten items, numItemsShown 3, and top and bottom padding of 5 each
    // gives a height of 70; with two items it would be 50. A value of zero or less keeps the
    // height as set.
    if (numItemsShown > 0) {
      var n = items.Count > numItemsShown ? numItemsShown : items.Count;
      height = listRowPrefab.GetComponent<RowScript>().height * n + scrollView.PaddingTop + scrollView.PaddingBottom;
    }

    type = LayoutType.List;

    base.Parse(_parent);

    // One row height in world units, so each scroll button step moves the list by one row.
    scrollView.deltaScrollButtons = new Vector2(0, listRowPrefab.GetComponent<RowScript>().height * guiScript.ratioScreenToWorld.y);

    // Table

    var table = GetComponentInChildren<TableScript>();
    var rows = table.GetComponentsInChildren<RowScript>();
    // Extra rows are destroyed from the end, so the first items.Count rows keep their objects.
    if (rows.Length > items.Count) {
      for (int i = rows.Length - 1; i >= items.Count; i--) {
        var row = rows[i];
        DestroyImmediate(row.gameObject);
      }
    }
    else if (rows.Length < items.Count) {
      for (int i = rows.Length; i < items.Count; i++) {
        var go = Instantiate(listRowPrefab) as GameObject;
        go.name = "Row" + i;
        go.transform.parent = table.transform;
      }
    }

    // Rows are fetched again after the additions and removals, so their indices match items.
    rows = table.GetComponentsInChildren<RowScript>();
    for (int i = 0; i < rows.Length; i++) {
      var row = rows[i];
      var listItem = row.GetComponentInChildren<ListItemScript>();
      var text = listItem.GetComponentInChildren<TextScript>();

      listItem.index = i;
      if (i == sel)
        listItem.isOn = true;
      else
        listItem.isOn = false;
      text.text = items[i];
    }

    // Children
    ParseChildren();

    for (int i = 0; i < rows.Length; i++) {
      var row = rows[i];
      var listItem = row.GetComponentInChildren<ListItemScript>();
      listItem.SetCull(panel.rect, new Vector4(0, 10, 0, 10));
    }
  }

  protected void Update() {
    if (isRecreate)
      Recreate();

    if (usingFsm && !FSMCore.IsAnyStateValid(fsmStates))
      return;

    if (InputManager.GetMouseButtonUp(0) && isPressed) {
      isPressed = false;
      if (activeSel != sel) {
        sel = activeSel;
        Manager.MessageCall(this, selChangedMessageName, this);
      }
    }
  }

  public void AddItem(string text) {
    items.Add(text);
    Recreate();
  }

  public void EditItem(int index, string text) {
    items[index] = text;
    Recreate();
  }

  public void ScrollToItem(int index) {
    var panel = GetComponentInChildren<ScrollPanelScript>();

    var pos = new Vector2();
    pos.y = 1 - (float)index / items.Count;

    panel.ScrollToPos(pos);
  }
}
