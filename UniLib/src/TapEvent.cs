/// <summary>
/// Callbacks for touch down, up, long and double touch at a position, and for leaving bounds.
/// </summary>
interface TapEvent{

	void OnTouchDown(IntVector2 position);
	void OnTouchUp(IntVector2 position);
	void OnLongTouch(IntVector2 position);
	void OnDoubleTouch(IntVector2 position);
	void OutOfBounds();

}
