/*
 * Tags the node as a plain panel, runs the shared layout step, then lays out its children.
 */
using Obvobex.AGUI.Attributes;

[Group("Layout/Panel")]
public class PanelScript : LayoutScript {
  public override void Parse(LayoutScript _parent, bool doParent = true) {
    type = LayoutType.Panel;

    base.Parse(_parent, doParent);

    // Children
    ParseChildren();
  }
}
