/*
 * Player gender values, with zero meaning the gender is unknown.
 */
namespace ArcBall
{
	public enum Gender
	{
		Unknown = 0,
		Male = 1,
		Female = 2,
	}
}
