using UnityEngine;

namespace UniLib
{
	/// <summary>
	/// Meshes of a view: one unit to the right and one unit down from its top-left corner, sized
	/// by the object's scale.
	/// </summary>
	public class MeshCreator
	{
		public static Mesh MakeQuad()
		{
			var mesh = new Mesh();
			mesh.vertices = new Vector3[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, -1, 0), new Vector3(1, -1, 0) };
			mesh.uv = new Vector2[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(0, 0), new Vector2(1, 0) };
			mesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
			mesh.colors32 = new Color32[] { new Color32(0, 0, 0, 255), new Color32(0, 0, 0, 255), new Color32(0, 0, 0, 255), new Color32(0, 0, 0, 255) };
			return mesh;
		}

		/// <summary>
		/// Nine-slice mesh: the corners keep their size in pixels and the edges and centre stretch.
		/// </summary>
		public static Mesh CreateCapInsetMesh(UIEdgeInsets insets, IntVector2 size, IntVector2 textureSize)
		{
			float[] xs = { 0, (float)insets.left / size.x, 1 - (float)insets.right / size.x, 1 };
			float[] ys = { 0, -(float)insets.top / size.y, -1 + (float)insets.bottom / size.y, -1 };
			float[] us = { 0, (float)insets.left / textureSize.x, 1 - (float)insets.right / textureSize.x, 1 };
			float[] vs = { 1, 1 - (float)insets.top / textureSize.y, (float)insets.bottom / textureSize.y, 0 };

			var vertices = new Vector3[16];
			var uv = new Vector2[16];
			var colors = new Color32[16];
			for (int row = 0; row < 4; row++)
			{
				for (int column = 0; column < 4; column++)
				{
					vertices[row * 4 + column] = new Vector3(xs[column], ys[row], 0);
					uv[row * 4 + column] = new Vector2(us[column], vs[row]);
					colors[row * 4 + column] = new Color32(0, 0, 0, 255);
				}
			}

			var triangles = new int[9 * 6];
			for (int cell = 0; cell < 9; cell++)
			{
				int corner = (cell / 3) * 4 + cell % 3;
				int[] quad = { corner, corner + 1, corner + 4, corner + 4, corner + 1, corner + 5 };
				quad.CopyTo(triangles, cell * 6);
			}

			var mesh = new Mesh();
			mesh.vertices = vertices;
			mesh.uv = uv;
			mesh.triangles = triangles;
			mesh.colors32 = colors;
			return mesh;
		}
	}
}
