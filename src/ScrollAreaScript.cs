/*
 * Lays out the content area inside a scroll panel. When isSizeFromContent is set, it resizes
 * itself to its first child's text or layout size plus padding.
 */
using UnityEngine;
using Obvobex.AGUI.Attributes;

[Group("Layout/Sliders/Scroll Area")]
public class ScrollAreaScript : LayoutScript {
  public bool isSizeFromContent;

  [HideInInspector]
  public bool isEditorUnfoldScrollArea;

  override public void Parse(LayoutScript _parent, bool doParent = true) {
    if (_parent.type != LayoutType.ScrollPanel)
      HandleHierarchyError(LayoutType.ScrollPanel);

    type = LayoutType.ScrollArea;

    base.Parse(_parent);

    ParseChildren();

    // Needs at least one child, since GetChild(0) is read unconditionally.
    if (isSizeFromContent) {
      var text = transform.GetChild(0).GetComponent<TextScript>();
      if (text != null) {
        text.CalcTextDimensions();

        rect.width = text.TextSize.x + text.PaddingLeft + text.PaddingRight;
        rect.height = text.TextSize.y + text.PaddingTop + text.PaddingBottom;

        // Pins the top edge to the parent's: a parent at y 0 with height 100 and content height 40
        // gives y 60.
        rect.y = parent.rect.y + parent.rect.height - rect.height;
      }
      else {
        var layout = transform.GetChild(0).GetComponent<LayoutScript>();

        rect.width = layout.rect.width + layout.PaddingLeft + layout.PaddingRight;
        rect.height = layout.rect.height + layout.PaddingTop + layout.PaddingBottom;

        rect.y = parent.rect.y + parent.rect.height - rect.height;
      }
    }
  }
}
