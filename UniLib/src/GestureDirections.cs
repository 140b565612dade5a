/*
 * Classifies a swipe by comparing the start point with the current mouse position: one axis must
 * differ by more than 5 units, and the axis with the larger difference picks the direction.
 */
using UnityEngine;

public class GestureDirections
{
	
	public enum Direction
	{
		Up, Right, Down, Left, Nope
	}
	static int minimumDiff = 5;
	public static Direction GetDirection(IntVector2 startPoint, IntVector2 stopPoint)
	{
		IntVector2 direction = new IntVector2 (startPoint.x - Input.mousePosition.x, startPoint.y - Input.mousePosition.y);

		if (Mathf.Abs (direction.x) > minimumDiff || Mathf.Abs (direction.y) > minimumDiff) 
		{
			// Equal magnitudes fall to the vertical branch, so start (100,100) with the mouse at
			// (110,90) gives difference (-10,10) and returns Down.
			if (Mathf.Abs (direction.x) > Mathf.Abs (direction.y)) 
			{
				if (direction.x > 0) 
				{
					return Direction.Left;
				} 
				else if(direction.x < 0)
				{
					return Direction.Right;
				}
			} 
			else
			{
				if (direction.y < 0) 
				{
					return Direction.Up;
				}
				else if(direction.y > 0)
				{
					return Direction.Down;
				}
			}
		}
	
	return Direction.Nope;
	}
}
