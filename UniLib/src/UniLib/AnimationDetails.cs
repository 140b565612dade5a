/*
 * Groups one view animation: parallel start and destination lists, one ValueAnimation per pair
 * built by UIAnimations, plus ease, duration and a completion callback. The entry counts as
 * running while any of its value animations runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UniLib{
	public class AnimationDetails{
		public List<float> start = new List<float>(), destination = new List<float>();
		public List<ValueAnimation> valueAnimations;
		public UIView view;
		public bool stoper = false;
		public System.Action completition;
		public EaseType easeType;
		public PropertyAnimationType propertyAnimationType;
		public float duration;
		
		public bool IsRunning(){
			for(int i = 0; i<valueAnimations.Count; i++){
				if(valueAnimations[i].IsRunning()== true){
					return true;
				}
			}
			return false;
		}

		public void Stop(){
			for(int i = 0; i<valueAnimations.Count; i++){
				valueAnimations[i].Stop();
			}
			// Once stoper is set, UIAnimations stops applying values for this entry and never
			// removes it, so completition is not called.
			stoper = true;
		}

	}
	
}
