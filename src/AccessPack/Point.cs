namespace AccessPack
{
	
/// <summary>
/// Integer pair; PackNode keeps in it the room left across and down when an item goes in a leaf.
/// </summary>
public struct Point {
	public int X;
	public int Y;
};

}
