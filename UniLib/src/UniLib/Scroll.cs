/*
 * One-axis scroll model driven by BeginTouches, a per-frame Update and EndTouches. While touched,
 * position follows the drag and is rubber-banded once out of bounds. After release it either
 * coasts on a decaying fling force or springs back to the bound. In-range positions run from 0
 * down to viewportSize - elementSize.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UniLib
{
    public class Scroll
    {
        public float k = 0.3f;
        public float damping = 1.5f;
        public float mass = 0.3f;

        /// <summary>
        /// Only the last maxSamplesCount samples are kept; EndTouches derives the release speed
        /// from the oldest and newest of them.
        /// </summary>
        public int maxSamplesCount = 5;
        public int resilienceAgainstCoef = 3;
        private bool fPositionSeeded = false;
        private float fPosition = 0.0f;

        public float flingStartSpeecDumper = 100;

        private List<Sample> samples = new List<Sample>();

        private int relative = 0;
        private int point = -1;

        private float time = 0;

        private float initialF = 0;
        private float F = 0;
        private float velocity = 0;

        private bool touched = false;
        private int position = 0;
        private int startPosition = 0;

        private int elementSize = 0;
        private int viewportSize = 0;

        public Scroll(int elementSize, int viewportSize)
        {
            this.elementSize = elementSize;
            this.viewportSize = viewportSize;
        }

        public void SetSize(int elementSize)
        {
            this.elementSize = elementSize;
        }

        public void BeginTouches(int startPosition)
        {
            touched = true;
            this.startPosition = startPosition;
            relative = position;
            samples.Clear();
            F = 0.0f;
        }

        public void EndTouches(int endPosition)
        {
            touched = false;
            velocity = 0;
            F = 0.0f;

            if (samples.Count > 1)
            {

                // Speed is pixels per unit of accumulated dt across the window, e.g. 100 pixels
                // over 0.1 gives 1000; F is that speed times mass.
                var startV = (samples[samples.Count - 1].position - samples[0].position) / ((samples[samples.Count - 1].t - samples[0].t));
                if (Mathf.Abs(startV) > 0)
                {
                    F = startV * mass;
                    initialF = F;
                }
            }

            point = GetStabilityPoint();
        }

        public int GetPosition()
        {
            return position;
        }

        public void Update(int pos, float dt)
        {
            time += dt;
            samples.Add(new Sample(pos, time)); 
            if (samples.Count > maxSamplesCount)
                samples.RemoveAt(0);

			if (touched) {
				fPositionSeeded = false;
                // position is written raw first so GetStabilityPoint judges the unresisted drag.
                var position = this.position = relative + (pos - startPosition);

                var stabilityPoint = GetStabilityPoint();
                if (stabilityPoint != -1) {
                    var dir = position - stabilityPoint;

                    // Overshoot is compressed: q/sqrt(q*q+1) saturates at 1, so the shown
                    // overshoot approaches w plus a small linear term. With viewport 300 and
                    // coefficient 3, w is 100, and a 100-pixel overshoot shows as 71.
                    float w = viewportSize / resilienceAgainstCoef;
                    var q = dir / w;
                    var z = q / w + q / Mathf.Sqrt(q * q + 1);
                    position = (int)(w * z) + stabilityPoint;
                }
                this.position = position;
			}
			else {

				//touch is released
                if (point != -1) {
                    // fPosition is seeded once per spring-back so fractional motion accumulates
                    // between frames.
                    if (!fPositionSeeded) {
						fPosition = GetPosition();
						fPositionSeeded = true;
                    }

                    F = -k * (((int)fPosition - point));

                    F -= damping * velocity;
					var a = F / mass;
                    velocity += a * dt;

                    fPosition += velocity;
                    position = Mathf.RoundToInt(fPosition);

					// Once the spring force is near zero, the position snaps to the bound and
					// spring mode ends.
					if (F < 0.0015f && F > -0.0015f) 
					{
						fPositionSeeded = false;
						F = 0;
						position = point;
						point = -1;
						velocity = 0;
					}
					
				}
				else {
                    fPositionSeeded = false;
					// A force whose sign has flipped from the release direction stops the fling.
					if (initialF > 0 && F < 0)
                    {
                        F = 0;
						velocity = 0;
                    }
                    else if (initialF < 0 && F > 0)
                    {
                        F = 0;
						velocity = 0;
                    }
					
                    F -= damping * velocity;
					var a = F / mass;
					// Velocity is recomputed rather than accumulated, so each frame scales F by 1
					// - damping*dt/mass. With the defaults and dt 0.02 that factor is 0.9, so a
					// 1000 px/s release moves 20, 18, then 16.2 pixels.
					velocity = a * dt;
					position = Mathf.RoundToInt(position + velocity);

                    // Rechecking the bound lets a fling that leaves the range switch to
                    // spring-back on the next frame.
                    point = GetStabilityPoint();
				}
			}
        }

        /// <summary>
        /// Returns the bound to return to, or -1 when in range or exactly at 0; content shorter
        /// than the viewport returns to 0. Example: element 1000, viewport 300 and position -750
        /// give -700.
        /// </summary>
        private int GetStabilityPoint() {
            var stabilityPoint = -1;
            if (this.position == 0)
                stabilityPoint = -1;
            else if (this.position != 0 && elementSize < viewportSize)
                stabilityPoint = 0;
            else if (this.position > 0)
                stabilityPoint = 0;
            else if (this.position < -elementSize + viewportSize)
                stabilityPoint = -elementSize + viewportSize;
            return stabilityPoint;
        }

        class Sample
        {
            public int position;
            public float t;

            public Sample(int position, float t)
            {
                this.position = position;
                this.t = t;
            }
        }
    }
}
