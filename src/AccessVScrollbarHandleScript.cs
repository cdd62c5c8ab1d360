/*
 * Drives the vertical scrollbar handle of a scroll view and keeps the handle and the scroll area's
 * position in step. The handle's height is the visible panel's share of the content height; Update
 * recomputes it when either height changes and then places the handle from the area's current
 * offset. Dragging, clicks on the track, the up and down buttons (with press-and-hold repeat) and
 * the mouse wheel over the panel all move the area, clamped to its range. When the handle has a
 * collider, raycast messages grant input for one frame at a time.
 */
using UnityEngine;
using ACCESS.Message;

[ACCESS.Attributes.Group("Layout/Scrollbars/VScrollbar Handle")] 
public class AccessVScrollbarHandleScript : AccessStyleScript {
	private AccessScrollViewScript scrollView;
	/// <summary>
	/// Heights cached in screen units; the W variants are the same heights scaled to world units by
	/// ratioScreenToWorld.y.
	/// </summary>
	private float scrollPanelHeight;
	private float scrollAreaHeight;
	private float scrollPanelHeightW;
	private float scrollAreaHeightW;
	/// <summary>
	/// Last seen local y of the scroll area, used to notice movement made by other code paths.
	/// </summary>
	private float scrollAreaY;
	private Transform scrollPanelTransform, scrollAreaTransform;
	/// <summary>
	/// Hold timing: the first repeat comes after 0.3 s, then one every 0.03 s.
	/// </summary>
	private float timeButton, timeStartRepeat = 0.3f, timeRepeat = 0.03f;
	private bool isRepeat;
	/// <summary>
	/// Set by raycast hits on the handle or the panel; without a collider, isInput stays true for
	/// good.
	/// </summary>
	private bool isInput, isInputScrollPanel;
	private bool isDrag;
	/// <summary>
	/// The grab point in the handle's local space, so a drag keeps the same offset under the
	/// cursor.
	/// </summary>
	private Vector2 mouseLocal = new Vector2();
	
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)  {
		if (_parent.type != AccessLayoutType.VScrollbarArea) {
			HandleHierarchyError(AccessLayoutType.VScrollbarArea);
		}
		
		// The scroll view is taken as the grandparent of the track this handle sits in.
		scrollView = (AccessScrollViewScript)(_parent.parent.parent);
		scrollPanelHeight = scrollView.scrollPanel.rect.height;
		scrollAreaHeight = scrollView.scrollArea.rect.height;
		heightUnits = AccessLayoutScript.Units.PERCENTS;
		// Height as a percentage of the track: a panel of 200 and content of 800 give 25%, and
		// content shorter than the panel caps it at 100%.
		height = Mathf.Min(scrollPanelHeight / scrollAreaHeight, 1) * 100;
		type = AccessLayoutType.VScrollbarHandle;
		base.Parse(_parent, true);
		// However long the content, the handle is never shorter than it is wide.
		if (rect.height < rect.width) {
			rect.height = rect.width;
		}
		
		ParseChildren();
	}
	
	/// <summary>
	/// Repeats the Parse lookups at runtime, adds world-unit heights, and caches the two transforms
	/// that scrolling moves.
	/// </summary>
	public override void Init() {
		scrollView = (AccessScrollViewScript)(parent.parent.parent);
		scrollPanelHeight = scrollView.scrollPanel.rect.height;
		scrollAreaHeight = scrollView.scrollArea.rect.height;
		scrollPanelHeightW = scrollPanelHeight * guiScript.ratioScreenToWorld.y;
		scrollAreaHeightW = scrollAreaHeight * guiScript.ratioScreenToWorld.y;
		scrollPanelTransform = scrollView.scrollPanel._Transform();
		scrollAreaTransform = scrollView.scrollArea._Transform();
	}
	
	void Start() {
		Init();
		// With a collider, input is gated by raycast hits; without one, a mouse press anywhere
		// starts a drag.
		if (_Collider()) {
			Manager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
		}
		else {
			isInput = true;
		}
		Manager.MessageRegister<AccessButtonBaseScript>(this, MessageName.Access_GUILayout_VScrollbarUButtonDown, OnUButtonDown);
		Manager.MessageRegister<AccessButtonBaseScript>(this, MessageName.Access_GUILayout_VScrollbarUButtonUp, OnUButtonUp);
		Manager.MessageRegister<AccessButtonBaseScript>(this, MessageName.Access_GUILayout_VScrollbarUButton, OnUButton);
		
		Manager.MessageRegister<AccessButtonBaseScript>(this, MessageName.Access_GUILayout_VScrollbarDButtonDown, OnDButtonDown);
		Manager.MessageRegister<AccessButtonBaseScript>(this, MessageName.Access_GUILayout_VScrollbarDButtonUp, OnDButtonUp);
		Manager.MessageRegister<AccessButtonBaseScript>(this, MessageName.Access_GUILayout_VScrollbarDButton, OnDButton);
		
		Manager.MessageRegister<AccessVScrollbarAreaScript, Vector2>(this, MessageName.Access_GUILayout_VScrollbarAreaClick, OnAreaClick);
	}
	
	void Update() {
		// Does nothing while none of the handle's FSM states is active.
		if (usingFsm && !ACCESS.FSM.FSMCore.IsAnyStateActive(fsmStates)) {
			return;
		}
		
		bool isRecreate = false;
		// When the content or the panel is resized, the cached heights are refreshed and the
		// handle is rebuilt at its new percentage height.
		if (scrollAreaHeight != scrollView.scrollArea.rect.height || scrollPanelHeight != scrollView.scrollPanel.rect.height) {
			isRecreate = true;
			scrollPanelHeight = scrollView.scrollPanel.rect.height;
			scrollAreaHeight = scrollView.scrollArea.rect.height;
			scrollPanelHeightW = scrollPanelHeight * guiScript.ratioScreenToWorld.y;
			scrollAreaHeightW = scrollAreaHeight * guiScript.ratioScreenToWorld.y;
			heightUnits = AccessLayoutScript.Units.PERCENTS;
			height = Mathf.Min(scrollPanelHeight / scrollAreaHeight, 1) * 100;
			Recreate();
		}
		
		if (isRecreate || scrollAreaY != scrollAreaTransform.localPosition.y) {
			scrollAreaY = scrollAreaTransform.localPosition.y;
			
			// Maps the area's offset to -1..1 by removing the pivot-based rest position and
			// dividing by half the scrollable distance. With pivot.y 0, content 800 and panel 200,
			// an area offset of -300 units gives 1, and +300 gives -1.
			float ratio = -2 * (scrollAreaY - 0.5f * scrollView.scrollArea.pivot.y * scrollAreaHeight * guiScript.ratioScreenToWorld.y) / (scrollAreaHeight - scrollPanelHeight) / guiScript.ratioScreenToWorld.y; 
			if (ratio > 1) {
				ratio = 1;
			}
			else if (ratio < -1) {
				ratio = -1;
			}
			// Ratio 1 puts the handle at the top of the track, -1 at the bottom and 0 in the
			// middle.
			float newY = ratio * 0.5f * (parent.rect.height - rect.height) * guiScript.ratioScreenToWorld.y; 
			
			_Transform().localPosition = new Vector3(_Transform().localPosition.x, newY,
				_Transform().localPosition.z);
		}
		
		// A press records where on the handle it was grabbed.
		if (isInput && AccessInputManager.GetMouseButtonDown(0)) {
			Vector2 worldMouse = guiScript.guiCamera.ScreenToWorldPoint(new Vector3(AccessInputManager.mousePosition.x,
				AccessInputManager.mousePosition.y, _Transform().position.z));
			mouseLocal = _Transform().InverseTransformPoint(worldMouse);
			isDrag = true;
		}
		
		// Releasing the mouse anywhere ends the drag and resets the visual state.
		if (AccessInputManager.GetMouseButtonUp(0)) {
			State = AccessStyleState.NORMAL;
			isDrag = false;
		}
		
		if (isDrag && AccessInputManager.GetMouseButton(0)) {
			Vector2 worldMouse = guiScript.guiCamera.ScreenToWorldPoint(new Vector3(AccessInputManager.mousePosition.x,
				AccessInputManager.mousePosition.y, _Transform().position.z));
			Vector2 parentMouse = _Transform().parent.InverseTransformPoint(worldMouse);
			// The handle position that keeps the grab point under the cursor.
			float newY = parentMouse.y - mouseLocal.y;
			// Half of the track's free travel in world units; the handle moves between -max and
			// max.
			float max = 0.5f * (parent.rect.height - rect.height) * guiScript.ratioScreenToWorld.y; 
			if (newY > max) {
				_Transform().localPosition = new Vector3(_Transform().localPosition.x, max, _Transform().localPosition.z);
			}
			else if (newY < -max) {
				_Transform().localPosition = new Vector3(_Transform().localPosition.x, -max, _Transform().localPosition.z);
			}
			else {
				_Transform().localPosition = new Vector3(_Transform().localPosition.x, newY, _Transform().localPosition.z);
			}
			
			// The ratio comes from the unclamped newY and is then clamped, so dragging past an end
			// pins the area at that end.
			float ratio = newY / max;
			if (ratio > 1) {
				ratio = 1;
			}
			else if (ratio < -1) {
				ratio = -1;
			}
			
			// Inverse of the mapping in Update: with pivot.y 0, content 800, panel 200 and ratio
			// 1, this gives 0.5*(-1)*800 + 0.5*200 = -300 units. Storing it in scrollAreaY stops
			// the next Update from placing the handle again.
			scrollAreaY = (0.5f * (scrollView.scrollArea.pivot.y - ratio) * scrollAreaHeight + 0.5f * ratio * scrollPanelHeight) * guiScript.ratioScreenToWorld.y;
			scrollAreaTransform.localPosition = new Vector3(scrollAreaTransform.localPosition.x, scrollAreaY,
				scrollAreaTransform.localPosition.z);
			State = AccessStyleState.ACTIVE;
		}
		
		// The wheel over the panel scrolls three button steps on each frame with a nonzero delta,
		// and a positive delta scrolls up.
		if (isInputScrollPanel) {
			float delta = Input.GetAxis("Mouse ScrollWheel");
			if (delta > 0) {
				OnUp(3 * scrollView.deltaScrollButtons.y);
			}
			else if (delta < 0) {
				OnDown(3 * scrollView.deltaScrollButtons.y);
			}	
		}
		
		// With a collider, the raycast flags last one frame and must be set again by the next
		// raycast message.
		if (_Collider()) {
			isInput = false;
			isInputScrollPanel = false;
		}
	}
	
	void OnDestroy() {
		if (_Collider()) {
			Manager.MessageUnRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
		}
		Manager.MessageUnRegister<AccessButtonBaseScript>(this, MessageName.Access_GUILayout_VScrollbarUButtonDown, OnUButtonDown);
		Manager.MessageUnRegister<AccessButtonBaseScript>(this, MessageName.Access_GUILayout_VScrollbarUButtonUp, OnUButtonUp);
		Manager.MessageUnRegister<AccessButtonBaseScript>(this, MessageName.Access_GUILayout_VScrollbarUButton, OnUButton);
		
		Manager.MessageUnRegister<AccessButtonBaseScript>(this, MessageName.Access_GUILayout_VScrollbarDButtonDown, OnDButtonDown);
		Manager.MessageUnRegister<AccessButtonBaseScript>(this, MessageName.Access_GUILayout_VScrollbarDButtonUp, OnDButtonUp);
		Manager.MessageUnRegister<AccessButtonBaseScript>(this, MessageName.Access_GUILayout_VScrollbarDButton, OnDButton);
		
		Manager.MessageUnRegister<AccessVScrollbarAreaScript, Vector2>(this, MessageName.Access_GUILayout_VScrollbarAreaClick, OnAreaClick);
	}
	
	/// <summary>
	/// Moves the area up in world space by deltaY, then pulls it back if its bottom edge, found
	/// from its height and pivot, would rise above the panel's bottom edge.
	/// </summary>
	private void OnDown(float deltaY) {
		float newY = scrollAreaTransform.position.y + deltaY;
		float delta = newY - 0.5f * (1f + scrollView.scrollArea.pivot.y) * scrollAreaHeightW -
			(scrollPanelTransform.position.y - 0.5f * scrollPanelHeightW);
		if (delta > 0) {
			newY -= delta;
		}
		scrollAreaTransform.position = new Vector3(scrollAreaTransform.position.x, newY, scrollAreaTransform.position.z);
	}
	
	/// <summary>
	/// Mirror of OnDown: moves the area down and stops its top edge from dropping below the panel's
	/// top edge.
	/// </summary>
	private void OnUp(float deltaY) {
		float newY = scrollAreaTransform.position.y - deltaY;
		float delta = newY + 0.5f * (1f - scrollView.scrollArea.pivot.y) * scrollAreaHeightW -
			(scrollPanelTransform.position.y + 0.5f * scrollPanelHeightW);
		if (delta < 0) {
			newY -= delta;
		}
		scrollAreaTransform.position = new Vector3(scrollAreaTransform.position.x, newY, scrollAreaTransform.position.z);
	}
	
	private void OnDButtonDown(AccessButtonBaseScript button) {
		// Button messages are checked against this handle's scroll view, so buttons that belong to
		// other views are ignored.
		if (scrollView == button.parent.parent) {
			timeButton = Time.time;
			OnDown(scrollView.deltaScrollButtons.y);
		}
	}
	
	/// <summary>
	/// While the button is held, the first repeat waits timeStartRepeat and later ones wait
	/// timeRepeat; for example, still holding 0.35 s after the press fires a step, then about one
	/// step every 0.03 s.
	/// </summary>
	private void OnDButton(AccessButtonBaseScript button) {
		if (scrollView == button.parent.parent) {
			float deltaTime = Time.time - timeButton;
			if ((isRepeat && deltaTime >= timeRepeat) || (!isRepeat && deltaTime >= timeStartRepeat)) {
				isRepeat = true;
				timeButton = Time.time;
				OnDown(scrollView.deltaScrollButtons.y);
			}
		}
	}
	
	private void OnDButtonUp(AccessButtonBaseScript button) {
		if (scrollView == button.parent.parent) {
			// Resetting isRepeat makes the next hold wait the longer initial delay again; both the
			// up and down buttons share this flag.
			isRepeat = false;
		}
	}
	
	/// <summary>
	/// The up-button handlers mirror the down ones but call OnUp.
	/// </summary>
	private void OnUButtonDown(AccessButtonBaseScript button) {
		if (scrollView == button.parent.parent) {
			timeButton = Time.time;
			OnUp(scrollView.deltaScrollButtons.y);
		}
	}
	
	private void OnUButton(AccessButtonBaseScript button) {
		if (scrollView == button.parent.parent) {
			float deltaTime = Time.time - timeButton;
			if ((isRepeat && deltaTime >= timeRepeat) || (!isRepeat && deltaTime >= timeStartRepeat)) {
				isRepeat = true;
				timeButton = Time.time;
				OnUp(scrollView.deltaScrollButtons.y);
			}
		}
	}
	
	private void OnUButtonUp(AccessButtonBaseScript button) {
		if (scrollView == button.parent.parent) {
			isRepeat = false;
		}
	}
	
	private void OnAreaClick(AccessVScrollbarAreaScript area, Vector2 pos) {
		// A click on this handle's own track jumps the handle's centre to the click point, clamped
		// to the track, and moves the area with the same mapping used for dragging.
		if (parent == area) {
			Vector2 parentMouse = _Transform().parent.InverseTransformPoint(pos);
			float newY = parentMouse.y;
			float max = 0.5f * (parent.rect.height - rect.height) * guiScript.ratioScreenToWorld.y; 
			
			if (newY > max) {
				_Transform().localPosition = new Vector3(_Transform().localPosition.x, max, _Transform().localPosition.z);
			}
			else if (newY < -max) {
				_Transform().localPosition = new Vector3(_Transform().localPosition.x, -max, _Transform().localPosition.z);
			}
			else {
				_Transform().localPosition = new Vector3(_Transform().localPosition.x, newY, _Transform().localPosition.z);
			}
			
			float ratio = newY / max;
			if (ratio > 1) {
				ratio = 1;
			}
			else if (ratio < -1) {
				ratio = -1;
			}	
			
			scrollAreaY = (0.5f * (scrollView.scrollArea.pivot.y - ratio) * scrollAreaHeight + 0.5f * ratio * scrollPanelHeight) * guiScript.ratioScreenToWorld.y;
			scrollAreaTransform.localPosition = new Vector3(scrollAreaTransform.localPosition.x, scrollAreaY,
				scrollAreaTransform.localPosition.z);
		}
	}
	
	void OnRaycast(RaycastHit hit, Transform hitedTransform) {
		// A hit on the handle takes priority; a hit on the panel only enables wheel scrolling.
		if (hitedTransform == _Transform()) {
			isInput = true;
			return;
		}
		
		if (hitedTransform == scrollView.scrollPanel._Transform()) {
			isInputScrollPanel = true;
		}
	}
}
