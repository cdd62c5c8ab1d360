/*
 * Tags the left arrow of a horizontal scrollbar with its layout type, then parses the base button
 * and its children.
 */
using ACCESS;
using ACCESS.Attributes;

[ Group( "Layout/Scrollbars/HScrollbar LButton" ) ]
public class AccessHScrollbarLButtonScript : AccessButtonBaseScript
{
  public override void Parse( AccessLayoutScript _parent, bool doParent = true )
  {
    type = AccessLayoutType.HScrollbarLButton;
    base.Parse( _parent, true );
    ParseChildren();
  }
}
