/*
 * Decides which scrollbars a scroll view shows. It creates or destroys the scrollbar objects from
 * prefabs, pads the panel and the bars so they don't overlap, and then parses the children. In
 * AUTO mode the choice compares the scroll area's size with the panel's size. Parse records both
 * rects when it finishes, and Update calls Recreate whenever either size drifts from those
 * records, keeping the area's world position across the rebuild.
 */
using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.Message;

[Group("Layout/Sliders/Scroll View")]
public class ScrollViewScript : StyleScript
{
	/// <summary>
	/// NONE matches no branch in Parse, so both flags stay false and any existing bars are
	/// destroyed.
	/// </summary>
	public enum Config
	{
		AUTO,
		BOTH,
		VERTICAL,
		HORIZONTAL,
		NONE
	}
	
	public Config config;
	public Vector2 deltaScrollButtons = new Vector2(0.01f, 0.01f);
	
	public GameObject hscrollbarPrefab;
	public GameObject vscrollbarPrefab;
	
	[HideInInspector]
	public bool isEditorUnfoldScrollView;
	
	internal ScrollPanelScript scrollPanel;
	internal ScrollAreaScript scrollArea;
	internal HScrollbarScript hscrollbar;
	internal VScrollbarScript vscrollbar;
	/// <summary>
	/// These are snapshots taken at the end of Parse; in AUTO mode Update compares the live rects
	/// against them to detect a resize.
	/// </summary>
	private Rect areaRectParsed;
	private Rect panelRectParsed;
	
	
	
	public override void Parse(LayoutScript _parent, bool doParent = true)
    {
        type = LayoutType.ScrollView;
		
        base.Parse(_parent, doParent);
		
		// The scroll area is searched only under the panel. The bars are searched under the whole
		// view, so a bar left over from an earlier parse is found and reused.
		scrollPanel = transform.GetComponentInChildren<ScrollPanelScript>();
		scrollArea = scrollPanel.transform.GetComponentInChildren<ScrollAreaScript>();
		hscrollbar = transform.GetComponentInChildren<HScrollbarScript>();
		vscrollbar = transform.GetComponentInChildren<VScrollbarScript>();
		
		bool hzbar = false;
		bool vtbar = false;
		
		if( config == Config.AUTO ) {
			
			// Padding is zeroed and the panel is reparsed first, so its rect is measured at full
			// size before any space is reserved for bars.
			scrollPanel.Padding = 0f;
			scrollPanel.Parse(this, false);
			
			if( scrollArea.rect.width > scrollPanel.rect.width ) {
				hzbar = true;
			}
			if( scrollArea.rect.height > scrollPanel.rect.height ) {
				vtbar = true;
			}
			
			// av gates the check that adds a horizontal bar because a vertical bar narrows the
			// panel; ah gates the reverse. Content that adapts to the narrower panel (word-wrapped
			// text, or a first child filling that axis) turns the check off.
			bool ah = true;
			bool av = true;
			
			if( scrollArea.isSizeFromContent ) {
				TextScript t = scrollArea.transform.GetChild(0).GetComponent<TextScript>();
				if( t != null ) {
					if( t.isWordWrap ) {
						ah = false;
						av = false;
					}
				} else {
					LayoutScript l = scrollArea.transform.GetChild(0).GetComponent<LayoutScript>();
					if( l.fill == Fill.ALL ) {
						ah = false;
						av = false;
					} else if( l.fill == Fill.X ) {
						av = false;
					} else if( l.fill == Fill.Y ) {
						ah = false;
					}
				}
			}
			
			// For example, with a panel 300 wide, a vertical bar 20 wide and an area 290 wide, no
			// horizontal bar is needed at first (290 ≤ 300), but once the vertical bar is on, 290
			// > 280 adds one. The vertical check below can react to this, but not the other way
			// round.
			if( !hzbar && av && vtbar && scrollArea.rect.width > scrollPanel.rect.width - vscrollbarPrefab.GetComponent<VScrollbarScript>().width  ) {
				hzbar = true;
			}
			if( !vtbar && ah && hzbar && scrollArea.rect.height > scrollPanel.rect.height - hscrollbarPrefab.GetComponent<HScrollbarScript>().height ) {
				vtbar = true;
			}
			
		} else if( config == Config.BOTH ) {
			
			hzbar = true; vtbar = true;
			
		} else if( config == Config.HORIZONTAL ) {
			
			hzbar = true; vtbar = false;
			
		} else if( config == Config.VERTICAL ) {
			
			hzbar = false; vtbar = true;
			
		}
		
		// DestroyImmediate removes an unwanted bar at once, so it is already gone from the
		// hierarchy when the children are parsed below.
		if(hzbar) {
			if(hscrollbar == null) {
				GameObject instance = GameObject.Instantiate(hscrollbarPrefab) as GameObject;
				instance.transform.parent = transform;
				hscrollbar = instance.GetComponent<HScrollbarScript>();
			}
		} else if(hscrollbar != null) {
			GameObject.DestroyImmediate(hscrollbar.gameObject);
			hscrollbar = null;
		}
		
		if(vtbar) {
			if(vscrollbar == null) {
				GameObject instance = GameObject.Instantiate(vscrollbarPrefab) as GameObject;
				instance.transform.parent = transform;
				vscrollbar = instance.GetComponent<VScrollbarScript>();
			}
		} else if(vscrollbar != null) {
			GameObject.DestroyImmediate(vscrollbar.gameObject);
			vscrollbar = null;
		}
		
		// Each bar's thickness becomes the panel's padding on that side. When both bars show, each
		// bar is also padded by the other's thickness so they don't overlap in the corner.
		if( hzbar ) {
			scrollPanel.paddingBottom = hscrollbar.height;
			if( vtbar ) {
				vscrollbar.paddingBottom = hscrollbar.height;
			}
		} else {
			scrollPanel.paddingBottom = 0f;
			if( vtbar ) {
				vscrollbar.paddingBottom = 0f;
			}
		}
		if( vtbar ) {
			scrollPanel.paddingRight = vscrollbar.width;
			if( hzbar ) {
				hscrollbar.paddingRight = vscrollbar.width;
			}
		} else {
			scrollPanel.paddingRight = 0f;
			if( hzbar ) {
				hscrollbar.paddingRight = 0f;
			}
		}
		
		// The rects are recorded after the children are parsed, so Update compares against the
		// final sizes.
		ParseChildren();
		areaRectParsed = scrollArea.rect;
		panelRectParsed = scrollPanel.rect;
    }
	
	
	void Update()
	{
		if( usingFsm && !Obvobex.AGUI.FSM.FSMCore.IsAnyStateValid(fsmStates) ) {
			return;
		}
		
		if( config == Config.AUTO ) {
			
			// Exact float comparison: any change in either size triggers a rebuild. The area's
			// position is saved and restored around Recreate so the current scroll offset
			// survives.
			if( scrollArea.rect.width != areaRectParsed.width || scrollArea.rect.height != areaRectParsed.height ||
				scrollPanel.rect.width != panelRectParsed.width || scrollPanel.rect.height != panelRectParsed.height ) {
				Vector3 scrollPosition = scrollArea.transform.position;
				Recreate();
				scrollArea.transform.position = scrollPosition;
			}
			
		}
	}
}
