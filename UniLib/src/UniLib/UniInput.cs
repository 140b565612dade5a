/*
 * Exposes the mouse position as truncated integer pixels, with y flipped to count down from the
 * top.
 */
using UnityEngine;

namespace UniLib
{
	public enum PropertyAnimationType
	{
		ViewFrame,Color
	}

	public class UniInput
	{

		public static IntVector2 MousePosition {
			get {
				return new IntVector2((int)Input.mousePosition.x, (int)(Screen.height - Input.mousePosition.y));
			}
		}

		public UniInput ()
		{
		}
	}
}
