/// <summary>
/// Integer pixel rectangle with y growing downward; the right and bottom edges are outside it.
/// </summary>
public class IntRect
{
	public int x;
	public int y;
	public int width;
	public int height;

	public IntRect(int x, int y, int width, int height)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}

	public IntRect(IntVector2 position, IntVector2 size) : this(position.x, position.y, size.x, size.y)
	{
	}

	public bool Contains(IntVector2 point)
	{
		return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	/// <summary>
	/// The common part of the two, or null when they don't meet or either is null.
	/// </summary>
	public static IntRect Intersection(IntRect a, IntRect b)
	{
		if (a == null || b == null)
			return null;
		int left = System.Math.Max(a.x, b.x);
		int top = System.Math.Max(a.y, b.y);
		int right = System.Math.Min(a.x + a.width, b.x + b.width);
		int bottom = System.Math.Min(a.y + a.height, b.y + b.height);
		if (right <= left || bottom <= top)
			return null;
		return new IntRect(left, top, right - left, bottom - top);
	}

	public static bool operator ==(IntRect a, IntRect b)
	{
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
			return ReferenceEquals(a, b);
		return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
	}

	public static bool operator !=(IntRect a, IntRect b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return this == obj as IntRect;
	}

	public override int GetHashCode()
	{
		return ((x * 31 + y) * 31 + width) * 31 + height;
	}

	public override string ToString()
	{
		return "(" + x + ", " + y + ", " + width + ", " + height + ")";
	}
}
