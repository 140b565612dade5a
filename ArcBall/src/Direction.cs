/// <summary>
/// Four movement directions, horizontal ones numbered before the vertical ones.
/// </summary>
public enum Direction
{
	Left = 0,
	Right = 1,
	Up = 2,
	Down = 3,
}
