/*
 * Sets up a text label that can scroll. Parse finds the child text script, then either places it
 * inside a scroll area, creating the scroll view from a prefab if none exists, or puts it directly
 * under the label and removes any scroll view. Children are parsed after this reparenting, and
 * then the scroll step is set to one font line.
 */
using UnityEngine;
using ACCESS.Attributes;

/// <summary>
/// Label header script
/// </summary>
[Group("Text/Label")]
public class AccessLabelScript : AccessStyleScript
{
	/// <summary>
    /// 岆瘁滲杅眻諉扲苀腔蔑高
    /// </summary>
	public bool isScroll;

    /// <summary>
    ///  竘賤
    /// </summary>
    public GameObject scrollViewPrefab;

	/// <summary>
	/// 岆瘁近秶遠曹
	/// </summary>
	[HideInInspector]
	public bool isEditorUnfoldLabel;
	
	/// <summary>
 	///  珨俇蜀痖鎢腔趼
 	/// </summary>
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
        type = AccessLayoutType.Label;
		
		// Parse current script.
		base.Parse(_parent, true);

        // A child AccessTextScript is required. Both branches below use it without a null check.
        textScript = _Transform().GetComponentInChildren<AccessTextScript>();

        AccessScrollViewScript scrollView = _Transform().GetComponentInChildren<AccessScrollViewScript>();
        if (isScroll)
        {
            //Do scroll
            if (scrollView == null)
            {
                // The prefab must hold an AccessScrollViewScript with an AccessScrollAreaScript
                // below it, because both are looked up without a null check.
                GameObject ScrollViewObject = (GameObject)GameObject.Instantiate(scrollViewPrefab);
                ScrollViewObject.transform.parent = _Transform();
                scrollView = ScrollViewObject.GetComponent<AccessScrollViewScript>();
            }

            scrollView.fill = Fill.ALL;
            AccessScrollAreaScript scrollArea = scrollView._Transform().GetComponentInChildren<AccessScrollAreaScript>();
            scrollArea.fill = Fill.ALL;
            // The scroll area takes its size from the text, so long text can go past the label and
            // scroll.
            scrollArea.isSizeFromContent = true;
            textScript._Transform().parent = scrollArea._Transform();
        }
        else
        {
            //Do not scroll
            textScript._Transform().parent = _Transform();

            if (scrollView != null)
            {
                // Immediate destruction removes the scroll view before ParseChildren walks the
                // hierarchy.
                DestroyImmediate(scrollView.gameObject);
                scrollView = null;
            }
        }
		
		ParseChildren();

        if (scrollView != null
            && textScript.Font != null)
        {
            // Each scroll button moves by one font line height, converted to world units on each
            // axis.
            scrollView.deltaScrollButtons = new Vector2(textScript.Font.info.Common.LineHeight
                                                        * guiScript.ratioScreenToWorld.x,
                                                        textScript.Font.info.Common.LineHeight
                                                        * guiScript.ratioScreenToWorld.y);
        }
	}
}
