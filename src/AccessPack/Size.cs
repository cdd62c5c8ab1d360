namespace AccessPack
{
	
/// <summary>
/// Integer width and height of an item to pack.
/// </summary>
public struct Size {
	public int Width;
	public int Height;
	
	public Size(int width, int height) {
		this.Width = width;
		this.Height = height;
	}
};

}
