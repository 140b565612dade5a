/*
 * Converts between pixel coordinates (origin top-left, y down) and world coordinates (origin
 * centred, y up) by remapping each axis linearly. When pixel and world sizes match, the same flag
 * switches every method to a 1:1 mapping. That mapping reads the live Screen.width and
 * Screen.height instead of the stored pixel size.
 */
using UnityEngine;

namespace UniLib
{
	public class ScreenMetrics
	{
		private Vector2 screenInWorldSize;
		private IntVector2 screenInPixelSize;		

        /// <summary>
        /// Identity mode, for metrics created with equal pixel and world sizes.
        /// </summary>
        internal bool same = false;

		public ScreenMetrics(IntVector2 screenInPixelSize, Vector2 screenInWorldSize) {
            if (screenInPixelSize == new IntVector2(screenInWorldSize.x, screenInWorldSize.y))
                same = true;
            this.screenInPixelSize = screenInPixelSize;
            this.screenInWorldSize = screenInWorldSize;
		}

		public Vector2 ScreenInWorldSize {
			get { return screenInWorldSize; }
		}

        /// <summary>
        /// Example with 1024x768 pixels and a 10x7.5 world: pixel (512, 0) maps to x 0 and y 3.75,
        /// the top edge.
        /// </summary>
        public Vector3 ToWorldPosition(IntVector2 vector)
        {
            if (same)
                return new Vector3(vector.x - Screen.width / 2, -(vector.y - Screen.height / 2), 0);
            else
                return new Vector3(RangeConversion(vector.x, 0.0f, screenInPixelSize.x, -(ScreenInWorldSize.x / 2.0f), ScreenInWorldSize.x / 2.0f),
                                    -RangeConversion(vector.y, 0.0f, screenInPixelSize.y, -(ScreenInWorldSize.y / 2.0f), ScreenInWorldSize.y / 2.0f),
                                    0);
        }

        /// <summary>
        /// Inverse of ToWorldPosition; y is negated before remapping so positive world y lands in
        /// the upper half of the screen.
        /// </summary>
        public IntVector2 ToScreenPosition(Vector3 vector) {
            if (same)
                return new IntVector2(vector.x + Screen.width / 2, -(vector.y - Screen.height / 2));
            else
                return new IntVector2(RangeConversion(vector.x, -(ScreenInWorldSize.x / 2.0f), ScreenInWorldSize.x / 2.0f, 0.0f, screenInPixelSize.x),
                                            RangeConversion(-vector.y, -(ScreenInWorldSize.y / 2.0f), ScreenInWorldSize.y / 2.0f, 0.0f, screenInPixelSize.y)
                );
        }

        /// <summary>
        /// Mirrors y about the screen height: with height 768, y 0 becomes 768 and 768 becomes 0,
        /// while x passes through.
        /// </summary>
        public IntVector2 ConvertScreenPosition(IntVector2 position)
        {
            if (same)
                return new IntVector2(position.x, Screen.height - position.y);
            else
                return new IntVector2(position.x, screenInPixelSize.y - position.y);
        }

		public Vector2 ToWorldSize(IntVector2 vector) {
            if (same)
                return new Vector2(vector.x, vector.y);
            else
                return new Vector2(ToWorldWidth(vector.x), ToWorldHeight(vector.y));
		}

		public float ToWorldWidth(float val) {
            if (same)
                return val;
            else
                return val * WorldPixel.x;
		}

		public float ToWorldHeight(int val) {
            if (same)
                return val;
            else
                return val * WorldPixel.y;
		}

		public IntVector2 ToScreenSize(Vector3 e) {
			return new IntVector2(ToScreenWidth(e.x), ToScreenHeight(e.y));
		}

		/// <summary>
		/// Outside identity mode, 0.5 is added before truncating, which rounds positive sizes to
		/// the nearest pixel. For example, 0.5 world units at 10/1024 per pixel gives 51.2 + 0.5,
		/// so 51. Identity mode truncates.
		/// </summary>
		public int ToScreenWidth(float val) {
            if (same)
                return (int)val;
            else
                return (int)(val / WorldPixel.x + 0.5f);
		}

		public int ToScreenHeight(float val) {
            if (same)
                return (int)val;
            else
                return (int)(val / WorldPixel.y + 0.5f);
		}

		private Vector2 WorldPixel
		{
			get {				
                // World units per pixel on each axis. Example: world 1 over 256 pixels gives 1/256.
                return new Vector2(ScreenInWorldSize.x / screenInPixelSize.x, ScreenInWorldSize.y / screenInPixelSize.y);
			}
		}
		    
        /// <summary>
        /// Maps oldValue linearly from [oldMin, oldMax] to [newMin, newMax]; a zero old range
        /// divides by zero and yields infinity or NaN.
        /// </summary>
        private float RangeConversion(float oldValue, float oldMin, float oldMax, float newMin, float newMax)
        {
            float oldRange = (oldMax - oldMin);
            float newRange = (newMax - newMin);
            return (((oldValue - oldMin) * newRange) / oldRange) + newMin;
        }
	}
}
