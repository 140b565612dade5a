using UnityEngine;

namespace UniLib
{
	public class Blend
	{
		/// <summary>
		/// Mixes every pixel half and half with the colour; alpha is kept.
		/// </summary>
		public static void BlendWithSolidColor(Texture2D texture, Color32 color)
		{
			var pixels = texture.GetPixels32();
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = new Color32((byte)((pixels[i].r + color.r) / 2), (byte)((pixels[i].g + color.g) / 2), (byte)((pixels[i].b + color.b) / 2), pixels[i].a);
			texture.SetPixels32(pixels);
			texture.Apply();
		}
	}
}
