// === INSERTED BY SHARPKIT === //
namespace AccessPack
{// === END INSERTED BY SHARPKIT === //
	
/// <summary>
/// Node of a binary tree that packs rectangles into one area. A leaf is either free or holds one
/// item id (an ent of 0 or more), and an inner node's two children split its rectangle between
/// them.
/// </summary>
public class PackNode {
	/// <summary>
	/// Leaves have both entries null and a split always sets both, so testing child[0] alone tells
	/// a leaf from an inner node.
	/// </summary>
	private PackNode[] child;
	private Rectangle rect;
	private int ent;
	
	public PackNode(Rectangle _rect) {
		child = new PackNode[2];
		rect = _rect;
		ent = -1;
	}
	
	/// <summary>
	/// Returns the leaf that now holds data, or null when nothing fits. Example: 30x10 into a free
	/// 100x40 leaf leaves 70 across and 30 down, so the leaf splits into 30x40 and 70x40. The 30x40
	/// child then splits into 30x10 and 30x30, and the 30x10 leaf takes the id.
	/// </summary>
	public PackNode Insert(PackData data) {
		if(child[0] != null) {
			// is not leaf, try child nodes
			
			PackNode node = child[0].Insert(data);
			if(node != null) return node;
			
			return child[1].Insert(data);
		} else {
			// is leaf
			// empty leaf?
			if(ent >= 0) return null; // already used
			
			// does fit in leaf?
			if(rect.Width < data.size.Width || rect.Height < data.size.Height)
				return null;
			
			// perfect fit in leaf?
			if(rect.Width == data.size.Width && rect.Height == data.size.Height) {
				ent = data.ent;
				return this;
			}
			
			// split leaf by larger free area
			Point drect;
			// drw >= 0 && drh >= 0
			drect = new Point();
			drect.X = rect.Width - data.size.Width;
			drect.Y = rect.Height - data.size.Height;
			
			if(drect.X > drect.Y) {
				// split vertically along x axis of rect
				// dev/nul //  prh
				//---------//------
				// prw     // prh2
				Rectangle r1 = new Rectangle(rect.X, rect.Y, data.size.Width, rect.Height);
				Rectangle r2 = new Rectangle(rect.X + data.size.Width, rect.Y, rect.Width - data.size.Width, rect.Height);

				child[0] = new PackNode (r1);
				child[1] = new PackNode (r2);
			} else {
				// split horizontaly along y axis of rect
				// dev/nul // prw
				//---------//------
				// dev/nul // prw2
				Rectangle r1 = new Rectangle(rect.X, rect.Y, rect.Width, data.size.Height);
				Rectangle r2 = new Rectangle(rect.X, rect.Y + data.size.Height, rect.Width, rect.Height - data.size.Height);
				
				child[0] = new PackNode (r1);
				child[1] = new PackNode (r2);
			}
			
			return child[0].Insert(data);
		}
	}
	
	public PackNode GetChild(int i) { return child[i]; }
	public Rectangle GetRect() { return rect; }
	public int GetEnt() { return ent; }
};

// === INSERTED BY SHARPKIT === //
}// === END INSERTED BY SHARPKIT === //
