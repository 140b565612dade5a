/// <summary>
/// Computer opponent difficulty, from None at zero up to Hard at three.
/// </summary>
public enum CPUAILevel
{
	None = 0, Easy = 1, Medium = 2, Hard = 3
}
