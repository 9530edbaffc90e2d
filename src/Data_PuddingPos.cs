/// <summary>
/// One board cell of a path found by PathFindManager.FindShortestDistance.
/// </summary>
public class Data_PuddingPos
{
	public int PosX;
	public int PosY;
}
