/*
 * Per-frame driver: Update runs every handler, handles visible live views and prunes views whose
 * game object is gone. It then runs tap recognition and animations, in that order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UniLib {
	public class UI {
		public List<IHandler> handlers = new List<IHandler>();

		List<UIView> views = new List<UIView>();
		UIAnimations uiAnimations = new UIAnimations();

		EventTapRecognizer tapRecognizerNew = new EventTapRecognizer();

		public UI() {

		}

		public void AddToAnimation(AnimationDetails at) {
			uiAnimations.AddToAnimation(at);
		}

		public void Update() {
			for (int i = 0; i < handlers.Count; i++)
				handlers[i].Update();

			for (int i = 0; i < views.Count; i++) {
				var view = views[i];
				if (view != null && view.GetGameObject() != null) {
					if (view.Visible)
						view.Handle();
				} else {
					DestroyUIObject(view);
					views.RemoveAt(i);
					// Stepping i back keeps the view that slid into the removed slot from being
					// skipped.
					i--;
				}
			}

			tapRecognizerNew.Handle(views);
			uiAnimations.UpdateAnimations();
		}

		public void Add(UIView view) {
			// Recognizer views get a collider before they are tracked.
			if (view is IGestureRecognizer || view is ITapRecognizer)
				view.AddCollider();
			views.Add(view);
		}

		public void DestroyUIObject(UIView view) {
			GameObject.DestroyImmediate(view.GetGameObject());
		}
	}
}
