/// <summary>
/// Game mode picked in the menu and stored in _g.choosedGameMode.
/// </summary>
public enum GameMode
{
	ShareTheScreen = 0,
	SinglePlayer = 1,
	MultiplayerViaInternet = 2
}
