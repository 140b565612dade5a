/// <summary>
/// Which paddle, upper or lower, won a finished game.
/// </summary>
public enum EndGameType
{
	UpperPaddleWon,
	LowerPaddleWon
}
