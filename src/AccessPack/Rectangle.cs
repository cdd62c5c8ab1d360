// === INSERTED BY SHARPKIT === //
namespace AccessPack
{// === END INSERTED BY SHARPKIT === //
	
/// <summary>
/// Integer rectangle used by the packing tree. XMax and YMax are exclusive edges, so a rectangle at
/// X 4 with Width 3 covers columns 4 to 6 and has XMax 7.
/// </summary>
public struct Rectangle {
	public int X;
	public int Y;
	public int Width;
	public int Height;
	
	public Rectangle(int x, int y, int width, int height) {
		this.X = x;
		this.Y = y;
		this.Width = width;
		this.Height = height;
	}
	
	public int XMin { get { return X; } }
	public int YMin { get { return Y; } }
	public int XMax { get { return X + Width; } }
	public int YMax { get { return Y + Height; } }
};

// === INSERTED BY SHARPKIT === //
}// === END INSERTED BY SHARPKIT === //
