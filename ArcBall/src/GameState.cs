/// <summary>
/// Gameplay phases: normal play, round start, paused and ended.
/// </summary>
public enum GameState
{
	Normal = 0,
	Begin = 1,
	Pause = 2,
	End = 3
}
