/*
 * Packs textures into one texture atlas. Run first drops textures whose pixels cannot be read. It
 * then packs the rest into a single square atlas with point filtering, repeat wrapping and a copy
 * of the UI-Transparent material. GetAtlases returns the result, so it is null until Run has been
 * called.
 */
using UnityEngine;
using UniLib;
using System.Collections.Generic;
using System.IO;

namespace UniLib
{
public class TextureAtlas
{
	public Material material;
	public Texture2D atlas;
	public Rect[] rects;
	/// <summary>
	/// Names are added in input order, so entry i names the texture whose area is rects[i].
	/// </summary>
	public List<string> texturesName = new List<string>();
}

public class TextureAtlasGenerator
{
	/// <summary>
	/// The atlas side length, which is also the maximum size passed to PackTextures.
	/// </summary>
	const int maxTextureSize = 2048;

	TextureAtlas[] atlases;

	public void Run(Texture2D[] allTextures)
	{		
		List<Texture2D> textures = new List<Texture2D> ();
		for (int i = 0; i < allTextures.Length; i++) 
		{
			try
			{
				// GetPixel throws UnityException when a texture is not readable, so this acts only
				// as a probe: the pixel is discarded and the unreadable texture is skipped.
				allTextures[i].GetPixel(0,0);
				textures.Add(allTextures[i]);
			}
			catch(UnityException)
			{
			}
		}

		atlases = GenerateAtlasesFromTextures(textures.ToArray());
	}

	public TextureAtlas [] GetAtlases()
	{
		return atlases;
	}

	void ValidateTextures(Texture2D [] allTextures)
	{
		for (int i = 0; i < allTextures.Length; i++) 
		{
			if (allTextures[i].width >= maxTextureSize || allTextures[i].height >= maxTextureSize)
				Debug.LogError("Texture "+ allTextures[i].name+" exceedes maxTextureSize: " + maxTextureSize);

			Debug.Log("Name: " + allTextures[i].name);
		}

	}

	TextureAtlas [] GenerateAtlasesFromTextures(Texture2D [] allTextures)
	{
		List<TextureAtlas> atlases = new List<TextureAtlas> ();

		TextureAtlas atlas = new TextureAtlas ();
		atlas.atlas = new Texture2D (maxTextureSize, maxTextureSize);
		// With zero padding, PackTextures returns one rectangle in 0 to 1 UV space for each input
		// texture, in the same order as the inputs.
		atlas.rects = atlas.atlas.PackTextures (allTextures, 0, maxTextureSize);
		atlas.atlas.filterMode = FilterMode.Point;
		atlas.atlas.wrapMode = TextureWrapMode.Repeat;
		atlas.atlas.anisoLevel = 0;
		// Apply uploads the packed pixels and the settings above to the GPU.
		atlas.atlas.Apply();

		atlas.material = new Material(Main.res.GetMaterial("UI-Transparent"));


		for (int i = 0; i < allTextures.Length; i++) {
			atlas.texturesName.Add(allTextures[i].name);
		}

		atlases.Add(atlas);

		return atlases.ToArray ();
	}

	TextureAtlas [] _GenerateAtlasesFromTextures(Texture2D [] allTextures)
	{
		Debug.LogError ("Not implemented");

		int textureSize = allTextures.Length;

		List<TextureAtlas> atlases = new List<TextureAtlas> ();

		for (int i = 0; i < textureSize; i++) 
		{
			TextureAtlas atlas = new TextureAtlas{atlas = new Texture2D(maxTextureSize, maxTextureSize)};
			if(atlas.atlas.PackTextures(allTextures, 0, maxTextureSize) == null)
			{
				//nenapackoval se
				textureSize = textureSize /2;
			}
		}

		return null;

	}

	void SaveAtlases(TextureAtlas [] atlases)
	{
		byte[] b = atlases [0].atlas.EncodeToPNG ();
		File.WriteAllBytes(Application.dataPath +  "/../SavedScreen.png", b);
	}

}
}
