using UnityEngine;

namespace UniLib
{
	/// <summary>
	/// A view that shows its text through a TextMesh on its object; its size follows the text, each
	/// character as wide as 0.6 of the font size.
	/// </summary>
	public class UIText : UIView
	{
		protected TextMesh textMesh;
		public string fontName;

		public UIText(string text, string fontName) : base("Text")
		{
			this.fontName = fontName;
			textMesh = GetGameObject().AddComponent<TextMesh>();
			base.Color = new Color32(0, 0, 0, 0);
			Color = new Color32(0, 0, 0, 255);
			Text = text;
		}

		public string Text
		{
			get { return textMesh.text; }
			set
			{
				textMesh.text = value;
				SizeInPixels = new IntVector2((int)(value.Length * Size * 0.6f), Size);
			}
		}

		public int Size
		{
			get { return textMesh.fontSize; }
			set
			{
				textMesh.fontSize = value;
				Text = Text;
			}
		}

		/// <summary>
		/// The colour of the text; the view's own quad stays clear.
		/// </summary>
		public override Color32 Color
		{
			get { return textMesh.color; }
			set { textMesh.color = value; }
		}
	}
}
