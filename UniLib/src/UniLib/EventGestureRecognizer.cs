/*
 * Tracks one drag gesture per view across repeated Handle calls. Each call adds the currently hit
 * objects to a deduplicated list. While the press lasts and the view is in that list, the first
 * call records the start point and every call reports dragging. On release the recorded start is
 * classified into a swipe, the matching callback fires, and the list and start flag reset for the
 * next gesture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniLib
{
	/// <summary>
	/// Passing true makes any reference to this class a compile error, not just a warning.
	/// </summary>
	[Obsolete("Old and unsupported", true)]
	public class EventGestureRecognizer : EventTapRecognizer2
	{	
		/// <summary>
		/// Objects hit at any point since the gesture began; emptied on every release.
		/// </summary>
		private List<GameObject> gesturedObjects = new List<GameObject>();
		IntVector2 startPoint = new IntVector2(0, 0);
		IntVector2 stopPoint = new  IntVector2(0, 0);

		bool startedTouchDown = false;

		public void Handle(UIView view)
		{
			List<GameObject> objects = GetHittedObjects ();

			// Bugfix: Nefunçní release raycast
			if (touchDown && (Input.mousePosition.x <= 0 || Input.mousePosition.x >= Screen.width || Input.mousePosition.y <= 0 || Input.mousePosition.y >= Screen.height))
			{
				// A pointer at or past any screen edge, for example x equal to 0 or to
				// Screen.width, counts as released, so the release branch runs in this same call.
				touchDown = false;
			}


			if (objects != null) 
			{
				AddToGesturedObjects (objects);
			}
			
	
			if (gesturedObjects != null)
			{
				for (int i = 0; i < gesturedObjects.Count; i++) 
				{
					// The view is matched by GameObject reference and must implement GestureEvent,
					// or the casts below throw InvalidCastException.
					if (gesturedObjects[i] == view.GetGameObject())
					{
						if (touchDown) 
						{
							// The start point is captured only once per gesture, because
							// startedTouchDown stays true until the release branch clears it.
							if (!startedTouchDown) StartTouchDown(new IntVector2(Input.mousePosition.x, Input.mousePosition.y));
							stopPoint = new IntVector2(Input.mousePosition.x, Input.mousePosition.y);

							((GestureEvent)view).OnDraggingEvent(startPoint, new IntVector2(Input.mousePosition.x, Input.mousePosition.y));
						} 
						else
						{
							Debug.Log ("END GEST");
							startedTouchDown = false;

							// Every release ends the gesture, with or without a swipe direction.
							GestureDirections.Direction dir = GestureDirections.GetDirection(startPoint, stopPoint);
							
							if (dir == GestureDirections.Direction.Up) 
							{
								((GestureEvent)view).OnSwipeUp();
								gesturedObjects.Clear();
								return;
							} 
							else if (dir == GestureDirections.Direction.Right) 
							{
								((GestureEvent)view).OnSwipeRight();
								gesturedObjects.Clear();
								return;
							} 
							else if (dir == GestureDirections.Direction.Left) 
							{
								((GestureEvent)view).OnSwipeLeft();
								gesturedObjects.Clear();
								return;
							} 
							else if (dir == GestureDirections.Direction.Down) 
							{
								((GestureEvent)view).OnSwipeDown();
								gesturedObjects.Clear();
								return;
							}
							// A result of Nope still ends the gesture: start (100,100) with the
							// mouse at (103,98) moves 5 or less on both axes, so no swipe callback
							// fires.
							gesturedObjects.Clear();
							return;
						}
					}
				}
			}


		}

		public void StartTouchDown(IntVector2 position)
		{
			Debug.Log ("started gesture");
			startedTouchDown = true;
			startPoint = position;
		}

		void StartTwoTouchDown(IntVector2 position1, IntVector2 position2)
		{
			Debug.Log ("started two touch");
		}

		bool isThereTwoTouches()
		{

			if(Input.touchCount == 2)
				return true;
			
			return false;
		}
		
		void AddToGesturedObjects(List<GameObject> objects)
		{
			for (int i = 0; i < objects.Count; i++)
			{
				// Equals-based lookup keeps each object only once, even though the same hits
				// repeat on every call.
				if (!gesturedObjects.Exists(e => e.Equals(objects[i])))
				{
					gesturedObjects.Add(objects[i]);
				}
			}
		}
	}
}
