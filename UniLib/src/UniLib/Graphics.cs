using UnityEngine;

namespace UniLib
{
	public class Graphics
	{
		public static ScreenMetrics screenMetrics;

		protected ScreenMetrics CreateScreenMetrics()
		{
			return new ScreenMetrics(new IntVector2(Screen.width, Screen.height), new Vector2(Screen.width, Screen.height));
		}

		/// <summary>
		/// Maps the quad made by MeshCreator.MakeQuad onto the uv rect (x, y, width, height). A
		/// nine-slice mesh keeps the uvs it was made with.
		/// </summary>
		public static void SetMeshUV(GameObject gameObject, float width, float height, float x, float y)
		{
			var mesh = gameObject.GetComponent<MeshFilter>().mesh;
			if (mesh.vertexCount != 4)
				return;
			mesh.uv = new Vector2[] {
				new Vector2(x, y + height), new Vector2(x + width, y + height),
				new Vector2(x, y), new Vector2(x + width, y)
			};
		}
	}
}
