/*
 * Turns Fire1 presses into view callbacks, one step per Handle call. Visible ITapRecognizer views
 * whose VisibleFrame holds the pointer become candidates, sorted so the lowest Z is last. On
 * press, that last view gets OnTouchDown and is kept in touchedDownView. Later calls send OnLeft
 * and forget it once it stops being the last candidate, or send OnTouchUp on release if it is
 * still visible under the pointer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UniLib{
	public class EventTapRecognizer {
		private UIView touchedDownView = null;

		public void Handle (List<UIView> views)
		{

			IntVector2 mousePosition = GetMousePosition ();
			IntRect visibleFrame;
			//TOUCH UP
			if (Input.GetButtonUp ("Fire1")&&touchedDownView!=null) {
				visibleFrame = touchedDownView.VisibleFrame ();
						if(touchedDownView.Visible&&visibleFrame!=null&&visibleFrame.Contains(mousePosition))
							touchedDownView.OnTouchUp (new IntVector2 (0, 0));
						touchedDownView = null;
			}
			// candidates is a reused field, so it is emptied on each call before the hit test.
			candidates.Clear ();
			for (int i = 0; i<views.Count; i++) {
				if(views[i].Visible&&views[i] is ITapRecognizer){
					visibleFrame = views[i].VisibleFrame ();
						if(visibleFrame!=null)
							if(visibleFrame.Contains(mousePosition))
								candidates.Add(views[i]);
				}
			}
			candidates.Sort (ViewCompareByZ);
			// A held view that is no longer the last candidate, or has no candidates at all, gets
			// OnLeft, so a release after that fires nothing.
			if (touchedDownView != null && (candidates.Count == 0 || touchedDownView != candidates[candidates.Count-1])) {
					touchedDownView.OnLeft ();
					touchedDownView = null;
			}
			//Touch Down
			if (Input.GetButtonDown ("Fire1")) {
								if (candidates.Count > 0) {
										touchedDownView = candidates [candidates.Count - 1];
										touchedDownView.OnTouchDown (new IntVector2 (0, 0));
								}	if (candidates.Count > 1) {
										// When views overlap, every candidate, the held one
										// included, also gets the whole list through the list
										// overload.
										for (int i = 0; i<candidates.Count; i++) {
											candidates [i].OnTouchDown (candidates); 
										}
								}
						}
		}

		public IntVector2 GetMousePosition ()
		{
			// Flips Unity's bottom-up y to top-down, e.g. y 100 on a 768-high screen becomes 668.
			return new IntVector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}
		private static int ViewCompareByZ (UIView a, UIView b)
		{
	
			// Sorts by descending Z, so Z values 1, 3, 2 end as 3, 2, 1 and the lowest Z is last.
			if (a.Z < b.Z)
				return 1;
			else if (a.Z == b.Z)
				return 0;
			return -1;
		
		}
		private List<UIView> candidates = new List<UIView>();
	}
}
