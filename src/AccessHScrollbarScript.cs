/*
 * Tags a horizontal scrollbar with its layout type, reports a hierarchy error unless its parent is
 * a ScrollView, then parses it and its children.
 */
using ACCESS;
using ACCESS.Attributes;

[ Group( "Layout/Scrollbars/HScrollbar" ) ]
public class AccessHScrollbarScript : AccessLayoutScript
{
  public override void Parse( AccessLayoutScript _parent, bool doParent = true )
  {
    if ( _parent.type != AccessLayoutType.ScrollView )
    {
      HandleHierarchyError( AccessLayoutType.ScrollView );
    }

    type = AccessLayoutType.HScrollbar;
    base.Parse( _parent, true );
    ParseChildren();
  }
}
