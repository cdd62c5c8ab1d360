/*
 * Builds a scroll view from a scroll panel, its scroll area and optional horizontal and vertical
 * scrollbars. Parse picks which scrollbars are needed from config. In AUTO it first parses the
 * panel without padding and compares the area and panel sizes. It then creates missing scrollbars
 * from prefabs or destroys unneeded ones, reserves room for them as panel padding, and parses all
 * children. In AUTO mode, Update recreates the view whenever the area or panel size differs from
 * the sizes recorded at the end of the last parse.
 */
using UnityEngine;

[ACCESS.Attributes.Group("Layout/Sliders/Scroll View")]
public class AccessScrollViewScript : AccessStyleScript {

	public enum Config { AUTO, BOTH, VERTICAL, HORIZONTAL, NONE }
	
	public Config config;
	
	public GameObject hscrollbarPrefab;
	public GameObject vscrollbarPrefab;
	
	public Vector2 deltaScrollButtons = new Vector2(0.01f, 0.01f);
	
	internal AccessScrollPanelScript scrollPanel;
	internal AccessScrollAreaScript scrollArea;
	internal AccessHScrollbarScript hscrollbar;
	internal AccessVScrollbarScript vscrollbar;
	
	[HideInInspector] public bool isEditorUnfoldScrollView;
	
	/// <summary>
	/// Sizes recorded after the last parse. Update compares against them to detect when the layout
	/// has changed.
	/// </summary>
	private Rect areaRectParsed;
	private Rect panelRectParsed;
	
    public override void Parse(AccessLayoutScript _parent, bool doParent = true) {
		
		type = AccessLayoutType.ScrollView;
		base.Parse(_parent, doParent);
		
		scrollPanel = _Transform().GetComponentInChildren<AccessScrollPanelScript>();
		scrollArea = scrollPanel._Transform().GetComponentInChildren<AccessScrollAreaScript>();
		
		hscrollbar = _Transform().GetComponentInChildren<AccessHScrollbarScript>();
		vscrollbar = _Transform().GetComponentInChildren<AccessVScrollbarScript>();
		
		bool hasHScrollbar = false;
		bool hasVScrollbar = false;
		
		// A trial parse without padding and without parenting measures the bare panel against its
		// content.
		if (config == Config.AUTO) {
			scrollPanel.Padding = 0;
			scrollPanel.guiScript = guiScript;
			scrollPanel.Parse(this, false);
			
			if (scrollArea.rect.width > scrollPanel.rect.width) {
				hasHScrollbar = true;
			}
			if (scrollArea.rect.height > scrollPanel.rect.height) {
				hasVScrollbar = true;
			}
			
			bool autoScrollX = true;
			bool autoScrollY = true;
			
			// Word-wrapped text, and layouts that fill an axis, adapt to the panel. Such content
			// does not justify a second scrollbar on that basis.
			if (scrollArea.isSizeFromContent) {
				AccessTextScript text = (AccessTextScript)scrollArea._Transform().GetChild(0).GetComponent<AccessTextScript>();
				if (text != null) {
					if (text.isWordWrap) {
						autoScrollX = false;
						autoScrollY = false;
					}
				} else {
					AccessLayoutScript layout = (AccessLayoutScript)scrollArea._Transform().GetChild(0).GetComponent<AccessLayoutScript>();
					if (layout.fill == Fill.ALL) {
						autoScrollX = false;
						autoScrollY = false;
					} else if (layout.fill == Fill.X) {
						autoScrollY = false;
					} else if (layout.fill == Fill.Y) {
						autoScrollX = false;
					}
				}
			}
			
			// A vertical bar narrows the panel, which can force a horizontal bar. For example,
			// with a panel 200 wide, an area 190 wide and a bar 16 wide, 190 > 184 adds the
			// horizontal bar. The next check does the same in the other direction.
			if (!hasHScrollbar && autoScrollY && hasVScrollbar && scrollArea.rect.width > scrollPanel.rect.width - vscrollbarPrefab.GetComponent<AccessVScrollbarScript>().width) {
				hasHScrollbar = true;
			}
			if (!hasVScrollbar && autoScrollX && hasHScrollbar && scrollArea.rect.height > scrollPanel.rect.height - hscrollbarPrefab.GetComponent<AccessHScrollbarScript>().height) {
				hasVScrollbar = true;
			}
			
		} else if (config == Config.BOTH) {
			hasHScrollbar = true;
			hasVScrollbar = true;
		} else if (config == Config.HORIZONTAL) {
			hasHScrollbar = true;
		} else if (config == Config.VERTICAL) {
			hasVScrollbar = true;
		}
		
		// Missing scrollbars are instantiated as children of this object. Unneeded ones are
		// destroyed at once so that the children parsed below no longer include them.
		if (hasHScrollbar) {
			if (hscrollbar == null) {
				GameObject hscrollbar = (GameObject)Instantiate(hscrollbarPrefab);
				hscrollbar.transform.parent = _Transform();
				this.hscrollbar = hscrollbar.GetComponent<AccessHScrollbarScript>();
			}
		} else {
			if (hscrollbar != null) {
				DestroyImmediate(hscrollbar.gameObject);
				hscrollbar = null;
			}
		}
		
		if (hasVScrollbar) {
			if (vscrollbar == null) {
				GameObject vscrollbar = (GameObject)Instantiate(vscrollbarPrefab);
				vscrollbar.transform.parent = _Transform();
				this.vscrollbar = vscrollbar.GetComponent<AccessVScrollbarScript>();
			}
		} else {
			if (vscrollbar != null) {
				DestroyImmediate(vscrollbar.gameObject);
				vscrollbar = null;
			}
		}
		
		// The panel gives up the scrollbar's thickness. When both bars exist, each bar is
		// shortened by the other's thickness so they do not overlap at the corner.
		if (hasHScrollbar) {
			scrollPanel.paddingBottom = hscrollbar.height;
			if (hasVScrollbar) {
				vscrollbar.paddingBottom = hscrollbar.height;
			}
		} else {
			scrollPanel.paddingBottom = 0;
			if (hasVScrollbar) {
				vscrollbar.paddingBottom = 0;
			}
		}
		
		if (hasVScrollbar) {
			scrollPanel.paddingRight = vscrollbar.width;
			if (hasHScrollbar) {
				hscrollbar.paddingRight = vscrollbar.width;
			}
		} else {
			scrollPanel.paddingRight = 0;
			if (hasHScrollbar) {
				hscrollbar.paddingRight = 0;
			}
		}
		
		// The snapshot must follow ParseChildren so that it holds the final sizes.
		ParseChildren();
		areaRectParsed = scrollArea.rect;
		panelRectParsed = scrollPanel.rect;
	}
	
	private void Update() {
		
		if (usingFsm && !ACCESS.FSM.FSMCore.IsAnyStateActive(fsmStates)) {
			return;
		}
		
		if (config == Config.AUTO) {
			
			if (scrollArea.rect.width != areaRectParsed.width || scrollArea.rect.height != areaRectParsed.height ||
				scrollPanel.rect.width != panelRectParsed.width || scrollPanel.rect.height != panelRectParsed.height) {
				// The area position is saved and restored around Recreate so the content keeps its
				// scroll offset.
				Vector3 posOld = scrollArea._Transform().position;
				Recreate();
				scrollArea._Transform().position = posOld;
			}
		}
		
	}
	
}
