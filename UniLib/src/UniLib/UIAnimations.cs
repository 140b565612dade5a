/*
 * Drives view animations as long as UpdateAnimations is called each frame. AddToAnimation replaces
 * the first entry for the same view and property type, and gives each start/destination pair its
 * own ValueAnimation. UpdateAnimations advances every value and writes the current values to the
 * view's frame or Color. When no value is still running, it snaps the view to the destination,
 * drops the entry and then calls its completion.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UniLib{
	
	public class UIAnimations {
		private List<AnimationDetails> animationsDetails = new List<AnimationDetails> ();

		public void AddToAnimation(AnimationDetails animationDetails){
			for (int i = 0; i<animationsDetails.Count; i++) {
				// Only the first match is removed, and its completition is never called.
				if (animationsDetails[i].view == animationDetails.view && animationsDetails[i].propertyAnimationType == animationDetails.propertyAnimationType) {
					animationsDetails.RemoveAt(i);
					break;
				}
			}
			animationDetails.valueAnimations = new List<ValueAnimation> ();
			// destination needs at least as many items as start; ViewFrame expects x, y, width,
			// height and Color expects r, g, b, a in 0..255.
			for (int i = 0; i<animationDetails.start.Count; i++) {
				ValueAnimation va = new ValueAnimation ();
				va.Start (animationDetails.duration, animationDetails.start [i], animationDetails.destination [i], animationDetails.easeType);
				// Equal pairs still get an entry so indexes stay aligned with start, and a stopped
				// one goes idle after one update.
				if(animationDetails.start [i] == animationDetails.destination [i])
				{
					va.Stop();
				}
				animationDetails.valueAnimations.Add (va);
			}
			animationsDetails.Add (animationDetails);
		}
		
		public void UpdateAnimations(){
			for (int i = 0; i < animationsDetails.Count; i++) {
				// Every entry ticks, including stopped ones, before any result is applied.
				for(int j = 0; j<animationsDetails[i].valueAnimations.Count;j++){
					animationsDetails[i].valueAnimations[j].Update();
					}
			
				// An entry with stoper set is neither applied nor removed, so it stays in the
				// list.
				if(animationsDetails[i].stoper == false){	
				if(animationsDetails[i].IsRunning()==false){
					if(animationsDetails[i].propertyAnimationType == PropertyAnimationType.ViewFrame){
						// A finished frame takes the exact destination rather than the last value,
						// e.g. destination 10, 20, 300, 40 sets size 300x40 at (10, 20).
						animationsDetails[i].view.SizeInPixels = new IntVector2(animationsDetails[i].destination[2], animationsDetails[i].destination[3]);
						animationsDetails[i].view.LocalPositionInPixels = new IntVector2(animationsDetails[i].destination[0], animationsDetails[i].destination[1]);
						}
					else if(animationsDetails[i].propertyAnimationType == PropertyAnimationType.Color)
					{
						// The byte casts drop fractions, e.g. 127.9 becomes 127.
						Color32 set_color = new Color32((byte)animationsDetails[i].valueAnimations[0].GetValue(), (byte)animationsDetails[i].valueAnimations[1].GetValue(), (byte)animationsDetails[i].valueAnimations[2].GetValue(), (byte)animationsDetails[i].valueAnimations[3].GetValue());
						animationsDetails[i].view.Color = set_color;
					}
						// The entry is removed before the callback runs, and i-- keeps the next
						// entry from being skipped.
						var action = animationsDetails[i].completition;
						animationsDetails.RemoveAt(i);
						i--;
						if(action!=null){
						action();
					}
				}else{
					if(animationsDetails[i].propertyAnimationType==PropertyAnimationType.ViewFrame){
							// Running values are truncated to int, e.g. 10.7 becomes 10.
							animationsDetails[i].view.SizeInPixels = new IntVector2((int)animationsDetails[i].valueAnimations[2].GetValue(), (int)animationsDetails[i].valueAnimations[3].GetValue());
							IntVector2 destination = new IntVector2((int)animationsDetails[i].valueAnimations[0].GetValue(), (int)animationsDetails[i].valueAnimations[1].GetValue());
							animationsDetails[i].view.LocalPositionInPixels = destination;
					}
					else if(animationsDetails[i].propertyAnimationType == PropertyAnimationType.Color)
					{
						Color32 set_color = new Color32((byte)animationsDetails[i].valueAnimations[0].GetValue(), (byte)animationsDetails[i].valueAnimations[1].GetValue(), (byte)animationsDetails[i].valueAnimations[2].GetValue(), (byte)animationsDetails[i].valueAnimations[3].GetValue());
						animationsDetails[i].view.Color = set_color;
					}
				 }			
			  }
		    }
		}
	}
}
