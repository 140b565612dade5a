/// <summary>
/// Integer pixel position or size; float arguments are truncated.
/// </summary>
public struct IntVector2
{
	public int x;
	public int y;

	public IntVector2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	/// <summary>
	/// The casts truncate toward zero, so (2.9, -1.7) gives (2, -1), not (2, -2).
	/// </summary>
	public IntVector2(float x, float y) : this((int)x, (int)y)
	{
	}

	public static IntVector2 operator +(IntVector2 a, IntVector2 b)
	{
		return new IntVector2(a.x + b.x, a.y + b.y);
	}

	public static IntVector2 operator -(IntVector2 a, IntVector2 b)
	{
		return new IntVector2(a.x - b.x, a.y - b.y);
	}

	public static bool operator ==(IntVector2 a, IntVector2 b)
	{
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(IntVector2 a, IntVector2 b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		// A boxed value of any other type is never equal.
		return obj is IntVector2 && this == (IntVector2)obj;
	}

	public override int GetHashCode()
	{
		// Different values can share a hash: (1, 0) and (0, 31) both give 31.
		return x * 31 + y;
	}

	public override string ToString()
	{
		return "(" + x + ", " + y + ")";
	}
}
