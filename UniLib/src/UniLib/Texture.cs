using UnityEngine;

namespace UniLib
{
	/// <summary>
	/// A texture or a part of one: clamp is the part's rect in uv space, material the one to draw
	/// it with (an atlas's), or null.
	/// </summary>
	public class Texture
	{
		public Texture2D texture;
		public Rect clamp = new Rect(0, 0, 1, 1);
		public string name;
		public Material material;

		public Texture(Texture2D texture)
		{
			this.texture = texture;
			name = texture.name;
		}

		public Texture(int width, int height) : this(new Texture2D(width, height))
		{
		}

		public Texture2D GetTexture2D()
		{
			return texture;
		}

		public void SetPixels(Color32[] pixels)
		{
			texture.SetPixels32(pixels);
			texture.Apply();
		}
	}
}
