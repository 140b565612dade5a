public enum PowerUpDirection
{
	/// <summary>
	/// Two-value direction enum for power-ups.
	/// </summary>
	Up,
	Down
}
