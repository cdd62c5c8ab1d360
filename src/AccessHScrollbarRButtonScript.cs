/*
 * Tags the right arrow of a horizontal scrollbar with its layout type, then parses the base button
 * and its children.
 */
using ACCESS;
using ACCESS.Attributes;

[ Group( "Layout/Scrollbars/HScrollbar RButton" ) ]
public class AccessHScrollbarRButtonScript : AccessButtonBaseScript
{
  public override void Parse( AccessLayoutScript _parent, bool doParent = true )
  {
    type = AccessLayoutType.HScrollbarRButton;
    base.Parse( _parent, true );
    ParseChildren();
  }
}
