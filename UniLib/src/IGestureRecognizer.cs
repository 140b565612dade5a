/// <summary>
/// Declares callbacks for dragging (start and current point), four swipe directions and pinch
/// width, plus a one-method gesture contract.
/// </summary>
interface GestureEvent
{
	void OnDraggingEvent(IntVector2 startPoint, IntVector2 actualPosition);
	void OnSwipeUp();
	void OnSwipeRight();
	void OnSwipeDown();
	void OnSwipeLeft();
	void OnPinchEvent(int wide);
}

interface IGestureRecognizer
{
	void OnGestureEvent();
}
