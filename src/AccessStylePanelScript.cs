using UnityEngine;

/// <summary>
/// Access style script.
/// </summary>
public class AccessStylePanelScript : AccessStyleScript
{
	/// <summary>
	/// Parse input texture scale and AccessTextScript in all children.
	/// </summary>
	/// <param name="_parent">
	/// The scale parent.
	/// </param>
	/// <param name="doParent">
	/// If <c>false</c> it doesn't parse _parent. Default is <c>true</c>.
	/// </param>
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{	
		type = AccessLayoutType.StylePanel;
		
		base.Parse(_parent, doParent);
		
		foreach(Transform child in _Transform())
		{
			textScript = child.GetComponent<AccessTextScript>();
			
			if(textScript != null)
			{
				break;	
			}
		}
				
		ParseChildren();
	}
}
