/*
 * Receives a touch-down, either by position or by the touched views, and a leave notification.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UniLib
{
	interface ITapRecognizer{

		void OnTouchDown (IntVector2 position);
		void OnTouchDown (List<UIView> touchedViewsWithIgnoredZ);
		void OnLeft ();

	}

}
