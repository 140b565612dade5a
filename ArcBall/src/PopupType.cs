public enum PopupType
{
    /// <summary>
    /// Set of popup kinds the game can show.
    /// </summary>
    Pause,
    YouWin,
    GameOver,
    TheEnd
}
