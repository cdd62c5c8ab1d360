/// <summary>
/// Marks this button as a vertical scrollbar's up button, then runs the base parsing and parses its
/// children.
/// </summary>
[ACCESS.Attributes.Group("Layout/Scrollbars/VScrollbar UButton")] 
public class AccessVScrollbarUButtonScript : AccessButtonBaseScript { 
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)  {
		type = AccessLayoutType.VScrollbarUButton;
		base.Parse(_parent, true);
		
		ParseChildren();
	}
}
