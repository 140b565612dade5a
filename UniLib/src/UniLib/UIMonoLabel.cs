using UnityEngine;

namespace UniLib
{
	/// <summary>
	/// A label whose characters are all one width, so its size follows its text.
	/// </summary>
	public class UIMonoLabel : UIText
	{
		public UIMonoLabel(int size) : base("", "Mono")
		{
			Size = size;
		}

		/// <summary>
		/// A label whose font size is a thirtieth of the screen's height.
		/// </summary>
		public static UIMonoLabel CreateDefaultFont()
		{
			return new UIMonoLabel(Screen.height / 30);
		}

		public void SetText(string text)
		{
			Text = text;
		}
	}
}
