/*
 * Lays out a tree of screen-space rectangles and builds the scene objects that match them. Parse
 * turns the parent's rect (or the whole screen for a root) into this layout's rect by applying
 * size units, fill, alignment, padding and spacing. It registers with the parent through ParentTo;
 * subclasses then call ParseChildren to recurse. CreateContent then uses that rect to place the
 * transform through the GUI camera, to build or remove a white quad mesh, and to add or remove a
 * kinematic collider. Recreate runs the whole sequence in the order the code needs: Parse, then
 * content, then Init, each applied to this layout and then down the children list.
 */
using System.Collections.Generic;
using ACCESS.Attributes;
using UnityEngine;

[Group("Layout/Layout")]
public class AccessLayoutScript : AccessEventHandler 
{
	/// <summary>
	/// PERCENTS is measured against a different base depending on the member: width, height and
	/// spacing use the parent's rect, while padding uses this layout's own rect before padding is
	/// applied.
	/// </summary>
	public enum Units {
		PIXELS,
		PERCENTS
	}
	
	public enum AlignHorizontal {
		LEFT,
		CENTER,
		RIGHT
	}
	public enum AlignVertical {
		TOP,
		CENTER,
		BOTTOM
	}

	/// <summary>
	/// On a filled axis the layout copies the parent's position and extent, so width/height and
	/// alignment are ignored on that axis.
	/// </summary>
	public enum Fill {
		NONE,
		ALL,
		X,
		Y
	}

	/// <summary>
	/// Material used to render the layout
	/// </summary>
	public Material material = null;
	/// <summary>
	/// Whether access should add collider for this layout.	
	/// </summary>
	public bool addCollider = false;
	/// <summary>
	/// Width with units specified by "widthUnits"
	/// </summary>
	public float width;
	/// <summary>
	/// Width units: Pixels or percents
	/// </summary>
	public Units widthUnits = Units.PIXELS;
	/// <summary>
	/// Height with units specified by "heightUnits"
	/// </summary>
	public float height;
	/// <summary>
	/// Height units: Pixels or percents
	/// </summary>
	public Units heightUnits = Units.PIXELS;
	/// <summary>
	/// How to align the child layout horisontally
	/// </summary>
	public AlignHorizontal alignHorizontal = AlignHorizontal.LEFT;
	/// <summary>
	/// How to align the child layout vertically
	/// </summary>
	public AlignVertical alignVertical = AlignVertical.TOP;
	/// <summary>
	/// A side value is used only when it is nonzero, together with its own units; when it is zero
	/// the shared value and its units apply instead, so a side can't be forced to zero while the
	/// shared value is nonzero.
	/// </summary>
	public float padding = 0;
	public Units paddingUnits = Units.PIXELS;
	public float paddingLeft = 0;
	public Units paddingLeftUnits = Units.PIXELS;
	public float paddingRight = 0;
	public Units paddingRightUnits = Units.PIXELS;
	public float paddingTop = 0;
	public Units paddingTopUnits = Units.PIXELS;
	public float paddingBottom = 0;
	public Units paddingBottomUnits = Units.PIXELS;
	public float spacing = 0;
	public Units spacingUnits = Units.PIXELS;
	public float spacingLeft = 0;
	public Units spacingLeftUnits = Units.PIXELS;
	public float spacingRight = 0;
	public Units spacingRightUnits = Units.PIXELS;
	public float spacingTop = 0;
	public Units spacingTopUnits = Units.PIXELS;
	public float spacingBottom = 0;
	public Units spacingBottomUnits = Units.PIXELS;
	/// <summary>
	/// How to fill the parent layout 
	/// </summary>
	public Fill fill = Fill.NONE;
	/// <summary>
	/// Whether fully detach from AccessGUI layouting 
	/// </summary>
	public bool isFreeTransform = false;
	/// <summary>
	/// Layout pivot
	/// </summary>
	public Vector2 pivot = new Vector2 (0f, 0f);
	/// <summary>
	/// Amount of unity z-order increment for each child layout
	/// </summary>
	public int zOrderInc = 1;

	/// <summary>
	/// Inspector fold-out state only; the layout math never reads these.
	/// </summary>
	[HideInInspector] public bool isEditorUnfoldLayout = false;
	[HideInInspector] public bool isEditorUnfoldPadding = false;
	[HideInInspector] public bool isEditorUnfoldSpacing = false;
	[HideInInspector] public bool isEditorUnfoldPivot = false;

	/// <summary>
	/// Rect size taken after fill/alignment but before padding; percent padding is measured against
	/// it, so it is valid only after Parse has run.
	/// </summary>
	private Vector2 paddingSize;

	/// <summary>
	/// Percent mode reads parent.rect, so it needs a parent whose rect is already parsed; e.g.
	/// width 50 in percents with a parent 800 wide gives 400.
	/// </summary>
	public float Width {
		get {
			if (widthUnits == Units.PIXELS) {
				return width;
			} else {
				return width / 100f * parent.rect.width;
			}
		}
		set {
			width = value;
		}
	}

	public float Height {
		get {
			if (heightUnits == Units.PIXELS) {
				return height;
			} else {
				return height / 100f * parent.rect.height;
			}
		}
		set {
			height = value;
		}
	}

	/// <summary>
	/// Mirrors the fill test that Parse performs inline.
	/// </summary>
	public bool IsFillX {
		get {
			return fill == Fill.ALL || fill == Fill.X;
		}
	}

	public bool IsFillY {
		get {
			return fill == Fill.ALL || fill == Fill.Y;
		}
	}

	/// <summary>
	/// Writes the shared value and all four sides, so every side then resolves to this value; the
	/// units fields are left unchanged.
	/// </summary>
	public float Padding {
		set {
			padding = paddingLeft = paddingRight = paddingTop = paddingBottom = value;
		}
	}

	/// <summary>
	/// Example: padding 10 in percents, paddingLeft 0 and an unpadded width of 200 gives 10/100*200
	/// = 20 pixels. PaddingRight, PaddingTop and PaddingBottom follow the same rule, using x for
	/// left/right and y for top/bottom.
	/// </summary>
	public float PaddingLeft {
		get {
			float value;
			Units units;
			if (paddingLeft != 0) {
				value = paddingLeft;
				units = paddingLeftUnits;
			} else {
				value = padding;
				units = paddingUnits;
			}
			if (units == Units.PIXELS) {
				return value;
			} else {
				return value/100f*paddingSize.x;
			}
		}
		set {
			paddingLeft = value;
		}
	}

	public float PaddingRight {
		get {
			float value;
			Units units;
			if (paddingRight != 0) {
				value = paddingRight;
				units = paddingRightUnits;
			} else {
				value = padding;
				units = paddingUnits;
			}
			if (units == Units.PIXELS) {
				return value;
			} else {
				return value/100f*paddingSize.x;
			}
		}
		set {
			paddingRight = value;
		}
	}

	public float PaddingTop {
		get {
			float value;
			Units units;
			if (paddingTop != 0) {
				value = paddingTop;
				units = paddingTopUnits;
			} else {
				value = padding;
				units = paddingUnits;
			}
			if (units == Units.PIXELS) {
				return value;
			} else {
				return value/100f*paddingSize.y;
			}
		}
		set {
			paddingTop = value;
		}
	}

	public float PaddingBottom {
		get {
			float value;
			Units units;
			if (paddingBottom != 0) {
				value = paddingBottom;
				units = paddingBottomUnits;
			} else {
				value = padding;
				units = paddingUnits;
			}
			if (units == Units.PIXELS) {
				return value;
			} else {
				return value/100f*paddingSize.y;
			}
		}
		set {
			paddingBottom = value;
		}
	}

	public float Spacing {
		set {
			spacing = spacingLeft = spacingRight = spacingTop = spacingBottom = value;
		}
	}

	/// <summary>
	/// Same side-or-shared fallback as padding, but percent spacing is measured against the
	/// parent's rect, so it requires a parent.
	/// </summary>
	public float SpacingLeft {
		get {
			float value;
			Units units;
			if (spacingLeft != 0) {
				value = spacingLeft;
				units = spacingLeftUnits;
			} else {
				value = spacing;
				units = spacingUnits;
			}
			if (units == Units.PIXELS) {
				return value;
			} else {
				return value/100f*parent.rect.width;
			}
		}
		set {
			spacingLeft = value;
		}
	}

	public float SpacingRight {
		get {
			float value;
			Units units;
			if (spacingRight != 0) {
				value = spacingRight;
				units = spacingRightUnits;
			} else {
				value = spacing;
				units = spacingUnits;
			}
			if (units == Units.PIXELS) {
				return value;
			} else {
				return value/100f*parent.rect.width;
			}
		}
		set {
			spacingRight = value;
		}
	}

	public float SpacingTop {
		get {
			float value;
			Units units;
			if (spacingTop != 0) {
				value = spacingTop;
				units = spacingTopUnits;
			} else {
				value = spacing;
				units = spacingUnits;
			}
			if (units == Units.PIXELS) {
				return value;
			} else {
				return value/100f*parent.rect.height;
			}
		}
		set {
			spacingTop = value;
		}
	}

	public float SpacingBottom {
		get {
			float value;
			Units units;
			if (spacingBottom != 0) {
				value = spacingBottom;
				units = spacingBottomUnits;
			} else {
				value = spacing;
				units = spacingUnits;
			}
			if (units == Units.PIXELS) {
				return value;
			} else {
				return value/100f*parent.rect.height;
			}
		}
		set {
			spacingBottom = value;
		}
	}

	/// <summary>
	/// Rect size converted from screen pixels to world units with the GUI script's per-axis ratio;
	/// the collider is sized from it.
	/// </summary>
	internal Vector2 Size {
		get {
			Vector2 ratio = guiScript.ratioScreenToWorld;
			return new Vector2(rect.width*ratio.x, rect.height*ratio.y);
		}
	}

	public AccessGUIScript guiScript;

	public AccessLayoutType type;
	/// <summary>
	/// Parent layout of this element.
	/// </summary>
	internal AccessLayoutScript parent;

	/// <summary>
	/// Layout rectangle in screen space
	/// </summary>
	internal Rect rect;

	/// <summary>
	/// Children layout elements.
	/// </summary>
	internal List<AccessLayoutScript> children = new List<AccessLayoutScript>();

	/// <summary>
	/// Whether this element is child of "layout".
	/// </summary>
	public bool IsChild(AccessLayoutScript layout) {
		// Walks every ancestor, not just the direct parent; a layout is not its own child.
		AccessLayoutScript currentParent = parent;
		while(currentParent != null) {
			if(currentParent == layout)
				return true;
			currentParent = currentParent.parent;
		}
		return false;
	}

	/// <summary>
	/// Searches for parent of certain type.
	/// </summary>
	/// <returns>
	/// The found parent or null.
	/// </returns>
	public AccessLayoutScript FindParentOfType(AccessLayoutType type) {
		// Starts at the parent, so this layout's own type never matches.
		AccessLayoutScript currentParent = parent;
		while(currentParent != null) {
			if(currentParent.type == type)
				return currentParent;
			currentParent = currentParent.parent;
		}
		return null;
	}

	/// <summary>
	/// Parses and add all child access layout components.
	/// </summary>
	public void ParseChildren() {
		// Cleared first because each child's Parse re-adds itself through ParentTo. Only direct,
		// active children are visited; a child without a layout component is skipped and so is its
		// whole subtree.
		children.Clear();
		
		foreach(Transform child in _Transform()) {
			if(!child.gameObject.activeInHierarchy)
				continue;
			AccessLayoutScript childLayoutScript = child.GetComponent<AccessLayoutScript>();
			if(childLayoutScript) {
				// guiScript must be handed down before Parse, because Parse reads it for screen
				// size, camera and ratio.
				childLayoutScript.guiScript = guiScript;
				childLayoutScript.Parse(this);
			}
		}
	}

	public void CreateContentChildren() {
		// Depth-first: each child builds its own content before its children do, so a parent's
		// transform is placed before its children compute local positions against it.
		foreach(AccessLayoutScript childLayoutScript in children) {
			childLayoutScript.CreateContent();
			childLayoutScript.CreateContentChildren();
		}
	}

	public void InitChildren() {
		foreach(AccessLayoutScript childLayoutScript in children) {
			childLayoutScript.Init();
			childLayoutScript.InitChildren();
		}
	}

	public void ParentTo(AccessLayoutScript _parent) {
		parent = _parent;
		// Guards against duplicate entries when Parse runs again without ParseChildren clearing
		// the list.
		if(!parent.children.Contains(this))
			parent.children.Add(this);
	}

	protected string GetHierarchyPath() {
		string name = this.name;
		Transform child = _Transform();
		// Builds a dot-joined path from the scene root down to this object, e.g.
		// "Canvas.Menu.List".
		while(child.parent != null) {
			child = child.parent;
			name = child.gameObject.name + "." + name;
		}
		return name;
	}

	protected void HandleHierarchyError(AccessLayoutType parentType) {
		// Passing gameObject as the context lets the logged error point at the offending object.
		Debug.LogError("Error parsing " + GetHierarchyPath() + " , parent expected: " + parentType, gameObject);
	}


	public virtual void Parse(AccessLayoutScript _parent, bool doParent=true) {
		if(doParent && _parent != null)
			ParentTo(_parent);

		Rect parentRect;
		// With no parent, the root fills the screen rect from the GUI script.
		if(_parent != null) {
			parentRect = _parent.rect;
		} else {
			Vector2 screenSize = guiScript.ScreenSize;
			parentRect = new Rect(0, 0, screenSize.x, screenSize.y);
		}
		float _width;
		if(widthUnits == Units.PIXELS) {
			_width = width;
		} else {
			_width = 0.01f*width*parentRect.width;
		}
		float _height;
		if(heightUnits == Units.PIXELS) {
			_height = height;
		} else {
			_height = 0.01f*height*parentRect.height;
		}
		//parse horizontal
		bool fillX = false;
		if(fill == Fill.ALL || fill == Fill.X)
			fillX = true;
		bool fillY = false;
		if(fill == Fill.ALL || fill == Fill.Y)
			fillY = true;
		// Screen y grows upward here: BOTTOM keeps the parent's y and TOP pushes the rect up by
		// the leftover height.
		if(fillX) {
			rect.x = parentRect.x;
			rect.width = parentRect.width;
		} else {
			if(alignHorizontal == AlignHorizontal.LEFT) {
				rect.x = parentRect.x;
			} else if(alignHorizontal == AlignHorizontal.RIGHT) {
				rect.x = parentRect.x + (parentRect.width - _width);
			} else if(alignHorizontal == AlignHorizontal.CENTER) {
				// Example: parent x 0 and width 800 with a child 200 wide gives x = 0 +
				// 0.5*(800-200) = 300.
				rect.x = parentRect.x + 0.5f*(parentRect.width - _width);
			}
			rect.width = _width;
		}
		//parse vertical
		if(fillY) {
			rect.y = parentRect.y;
			rect.height = parentRect.height;
		} else {
			if(alignVertical == AlignVertical.BOTTOM) {
				rect.y = parentRect.y;
			} else if(alignVertical == AlignVertical.TOP) {
				rect.y = parentRect.y + (parentRect.height - _height);
			} else if(alignVertical == AlignVertical.CENTER) {
				rect.y = parentRect.y + 0.5f*(parentRect.height - _height);
			}
			rect.height = _height;
		}
		//padding
		paddingSize = new Vector2(rect.width, rect.height);
		// Padding moves each edge inward independently, so the width shrinks by left+right and the
		// height by top+bottom.
		rect.xMin += PaddingLeft;
		rect.xMax -= PaddingRight;
		rect.yMin += PaddingBottom;
		rect.yMax -= PaddingTop;
		//spacing
		if(alignHorizontal == AlignHorizontal.LEFT) {
			rect.x += SpacingLeft;
		}
		if(alignHorizontal == AlignHorizontal.RIGHT) {
			rect.x -= SpacingRight;
		}
		if(alignVertical == AlignVertical.BOTTOM) {
			rect.y += SpacingBottom;
		}
		if(alignVertical == AlignVertical.TOP) {
			rect.y -= SpacingTop;
		}
		// A free layout keeps its computed size but is recentered on its object's current screen
		// position, minus the pivot shift, instead of following parent alignment.
		if(isFreeTransform && type == AccessLayoutType.Layout) {
			Vector3 worldCenter = guiScript.guiCamera.WorldToScreenPoint(_Transform().position);
			Vector2 pivotShift = new Vector2(0.5f*pivot.x*rect.width, 0.5f*pivot.y*rect.height);
			rect.x = worldCenter.x - 0.5f*rect.width - pivotShift.x;
			rect.y = worldCenter.y - 0.5f*rect.height - pivotShift.y;
		}
	}

	protected void SetTransform() {
		gameObject.layer = guiScript.gameObject.layer;

		// Pivot is in half-extents: (-1,-1) moves the origin to the rect's bottom-left corner and
		// (1,1) to the top-right. For a width of 100 with pivot.x -1 the shift is -50.
		Vector2 pivotShift = new Vector2(0.5f*pivot.x*rect.width, 0.5f*pivot.y*rect.height);
		Vector3 worldCenter = rect.center + pivotShift;
		// Snaps the origin to whole pixels before converting to world space.
		worldCenter.x = Mathf.Floor(worldCenter.x);
		worldCenter.y = Mathf.Floor(worldCenter.y);
		worldCenter.z = _Transform().position.z;

		if(parent != null) {
			Vector2 parentPivotShift = new Vector2(0.5f*parent.pivot.x*parent.rect.width, 0.5f*parent.pivot.y*parent.rect.height);
			Vector3 parentWorldCenter = parent.rect.center + parentPivotShift;
			parentWorldCenter.x = Mathf.Floor(parentWorldCenter.x);
			parentWorldCenter.y = Mathf.Floor(parentWorldCenter.y);
			parentWorldCenter.z = parent._Transform().position.z;
			// The local offset is the world-space difference between this layout's pivot point and
			// the parent's pivot point, both taken through the GUI camera.
			Vector3 localPosition = guiScript.guiCamera.ScreenToWorldPoint(worldCenter) - guiScript.guiCamera.ScreenToWorldPoint(parentWorldCenter);
			// Depth relative to the parent comes only from this layout's own zOrderInc, at 0.001
			// world units per step.
			localPosition.z = -0.001f*zOrderInc;
			_Transform().localPosition = localPosition;
		} else {
			// A root layout keeps its existing z and moves only in x and y.
			Vector3 worldPosition = guiScript.guiCamera.ScreenToWorldPoint(worldCenter);
			worldPosition.z = _Transform().position.z;
			_Transform().position = worldPosition;
		}
	}

	protected void CreateCollider() {
		// An existing or newly added collider is sized to Size.
		// The kinematic rigidbody is added only when none exists, and an existing one is left
		// unchanged.
		if(addCollider) {
			BoxCollider collider = gameObject.GetComponent<BoxCollider>();
			if(collider) {
				collider.size = Size;
			} else {
				collider = gameObject.AddComponent<BoxCollider>();
				collider.size = Size;
			}
			Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
			if(rigidbody == null) {
				rigidbody = gameObject.AddComponent<Rigidbody>();
				rigidbody.isKinematic = true;
			}
		} else {
			// With addCollider off, any collider and rigidbody on the object are removed
			// immediately, including ones not added by this code.
			BoxCollider collider = gameObject.GetComponent<BoxCollider>();
			if(collider) {
				DestroyImmediate(collider);
			}
			Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
			if(rigidbody) {
				DestroyImmediate(rigidbody);
			}
		}
	}

	public virtual void CreateContent() {
		if (!isFreeTransform) {
			// Outside free mode, the transform is moved only when global layouting is on or the
			// type is one of the scrolling/sliding/elastic area types, which are always
			// repositioned.
			if(guiScript.enableLayouting || type == AccessLayoutType.SlidePanelArea || type == AccessLayoutType.SlidePage || type == AccessLayoutType.ScrollArea ||
			   type == AccessLayoutType.ElasticPanelArea)
				SetTransform();
		}

		Vector2 ratio = guiScript.ratioScreenToWorld;

		// The quad is always built in edit mode, and at runtime only when renderRects is set;
		// otherwise the mesh components are removed.
		if(guiScript.renderRects || !Application.isPlaying) {
			MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
			if(!meshFilter) {
				meshFilter = gameObject.AddComponent<MeshFilter>();
			}
			Mesh mesh;
			// An existing shared mesh is cleared and reused; a new one is flagged DontSave so it
			// is not written into the scene.
			if(meshFilter.sharedMesh) {
				mesh = meshFilter.sharedMesh;
				mesh.Clear();
			} else  {
				mesh = meshFilter.sharedMesh = new Mesh();
				mesh.hideFlags = HideFlags.DontSave;
			}
			float halfWidth = 0.5f*rect.width*ratio.x;
			float halfHeight = 0.5f*rect.height*ratio.y;
			// Vertices are in world units and offset by the negative pivot shift, so the quad
			// still covers the rect when the origin sits at the pivot; with width 100 and pivot.x
			// -1 the x range is 0 to 100.
			Vector2 pivotShift = new Vector2(0.5f*pivot.x*rect.width*ratio.x, 0.5f*pivot.y*rect.height*ratio.y);
			Vector3[] vertices = new Vector3[]{
				new Vector3(-halfWidth - pivotShift.x, -halfHeight - pivotShift.y),
				new Vector3(-halfWidth - pivotShift.x, halfHeight - pivotShift.y),
				new Vector3(halfWidth  - pivotShift.x, halfHeight - pivotShift.y),
				new Vector3(halfWidth - pivotShift.x, -halfHeight - pivotShift.y)
			};
			Vector2[] uvs = new Vector2[] {
				new Vector2 (0, 0),
				new Vector2 (0, 1),
				new Vector2(1, 1),
				new Vector2 (1, 0),
			};
			// Corners run bottom-left, top-left, top-right, bottom-right; these two triangles
			// cover the quad, and the UVs map it to the full 0..1 texture range.
			int[] triangles = new int[] {0,1,2,    2,3,0};
			Color[] colors = new Color[]{
				Color.white,Color.white,Color.white,Color.white
			};
			mesh.vertices = vertices;
			mesh.uv = uvs;
			mesh.triangles = triangles;
			mesh.colors = colors;
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			mesh.Optimize();
	
			MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
			if(!meshRenderer) {
				meshRenderer = gameObject.AddComponent<MeshRenderer>();
			}
			meshRenderer.material = material;
		} else {
			DeleteContent();
		}
		// Collider handling runs whether or not a mesh was built.
		CreateCollider();
	}

	public void DeleteContent() {
		MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
		if(meshFilter) {
			Mesh mesh = meshFilter.sharedMesh;
			if(mesh && (mesh.hideFlags & HideFlags.DontSave) == HideFlags.DontSave) {
				DestroyImmediate(mesh);
			}
			DestroyImmediate(meshFilter);
		}
		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if(meshRenderer) {
			DestroyImmediate(meshRenderer);
		}
	}

	/// <summary>
	/// Hook for subclasses, called after all content in the subtree exists.
	/// </summary>
	public virtual void Init() {
	
	}

	public void Recreate() {
		// A free layout re-parses without re-registering as a child; when it has no parent, the
		// GUI script itself supplies the reference rect.
		if (isFreeTransform) {
			Parse(parent != null ? parent : guiScript, false);
		} else {
			Parse(parent);
		}
		// Content and Init must follow Parse, because both read the freshly computed rect.
		CreateContent();
		CreateContentChildren();
		Init();
		InitChildren();
	}

}
