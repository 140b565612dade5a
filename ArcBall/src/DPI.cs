/// <summary>
/// Screen density classes LDPI, HDPI and XHDPI, numbered zero to two.
/// </summary>
public enum DPI
{
	LDPI = 0,
	HDPI = 1,
	XHDPI = 2
}
