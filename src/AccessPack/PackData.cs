// === INSERTED BY SHARPKIT === //
namespace AccessPack
{// === END INSERTED BY SHARPKIT === //
	
/// <summary>
/// Request to place one item: size is the space it needs, and ent is the id a leaf stores when the
/// item fits. PackNode and PackTraverse treat ids of 0 or more as taken.
/// </summary>
public class PackData {
	public Size size;
	public int ent = -1;
	
	public PackData(Size _size, int _ent) {
		size = _size;
		ent = _ent;
	}
};

// === INSERTED BY SHARPKIT === //
}// === END INSERTED BY SHARPKIT === //
