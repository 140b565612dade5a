using UnityEngine;



namespace UniLib{
	public class ValueAnimation {
		private EaseType easeType;
		/// <summary>
		/// -1 means idle; any value of 0 or more is running time.
		/// </summary>
		private float t = -1.0f;
		private float val, start, end, duration;
		
		public void Start(float duration, float start, float end, EaseType easeType)
		{
			this.t = 0.0f;
			this.start = start;
			this.end = end;
			this.duration = duration;
			this.easeType = easeType;
		}


		public void Stop(){
			// Stop does not end the run at once; the next Update goes past duration, snaps to end
			// and goes idle. An idle animation stays idle.
			if (IsRunning())
				t = duration;
		}

		public bool IsRunning(){
			return t==-1?false:true;
		}

		public float GetDuration(){
			return duration;
		}

		public float GetTimeOfAnimation(){
			return t;
		}

		public float GetValue(){
			return val;
		}

		public void Update(){

			if (t >= 0f) {
				t += Time.deltaTime;
				// With zero duration t/duration is infinite or NaN, but the check below still
				// snaps to end.
				val = Interpolate.Interpolation(start, end, t/duration, easeType);
				
				if (t >= duration) {
					val = end;
					OnAnimationEnd();
				}
			}
		}
		
		
		
		private void OnAnimationEnd() {
			t = -1.0f;
		}



	}

}
