/*
 * Static hit-test helpers that share one RaycastHit. GetHittedObject casts only on the Fire1 press
 * frame, and Update, while hover is set, casts every 0.1 s of accumulated frame time; both store
 * into hit, which GetOnHover reads. A cast runs along +z from z -25 through GetMousePosition3D,
 * which returns Vector3.zero. It keeps the first hit by ascending z whose texture pixel is not
 * fully transparent. The error-level Obsolete attribute makes any use of this type fail to build.
 */
using UnityEngine;

namespace UniLib{
	[System.Obsolete("Old and unsupported",true)]
	public class Events {
		/// <summary>
		/// Overwritten with a default hit, collider null, whenever a cast finds nothing, so
		/// GetOnHover then returns null.
		/// </summary>
		static RaycastHit hit = new RaycastHit ();
		static float last_update = 0;
		static bool hover = true;

		public static GameObject GetHittedObject(){
			if (Input.GetButtonDown("Fire1")){
				// Casts only on the press frame, so while the button stays held this returns null.
				GetHittedObject(Events.GetMousePosition3D(), out hit);
				if(hit.collider!=null)
				return hit.collider.gameObject;
			}
			return null;
		}

		public static GameObject GetOnHover(){
			if (hit.collider != null)
				return hit.collider.gameObject;
			else
				return null;
		}

		public static void Update(){
			if (hover) {
				last_update+=Time.deltaTime;
				// Subtracting 0.1 keeps the leftover time, e.g. 0.13 leaves 0.03 and the next cast
				// follows 0.07 s later; at most one cast runs per call.
				if(last_update>=0.1f){
					last_update-=0.1f;
					GetHittedObject(Events.GetMousePosition3D(), out hit);
				}
			}
		
		}

		/// <summary>
		/// Insertion sort by ascending z that reorders the array in place and returns that same
		/// array.
		/// </summary>
		public static RaycastHit[] SortByZ(RaycastHit[] a) {
			RaycastHit x;
			int j;
			for(int i = 1; i < a.Length; i++) {
				x = a[i];
				j = i-1;
				while(j >= 0 && a[j].transform.position.z > x.transform.position.z)
				{
					a[j+1] = a[j];
					j--;
				}
				a[j+1] = x;
			}
			return a;
		}

		public static Texture2D Texture2DFromGameObject(GameObject gameObject) {
			string[] textures = {
				"_MainTex",
				"_ParticleTexture"
			};
			for (int i = 0; i < textures.Length; i++) {
				// _MainTex wins over _ParticleTexture; the caller must make sure a Renderer
				// exists.
				if(gameObject.GetComponent<Renderer>().material.HasProperty(textures[i])){
					return gameObject.GetComponent<Renderer>().material.GetTexture(textures[i]) as Texture2D;
				}
			}
		
			
			return null;
		}

		/// <summary>
		/// For example, textureCoord (0.5, 0.25) with scale (2, 1) on a 64x64 texture gives (64,
		/// 16).
		/// </summary>
		public static Vector2 GetPixelPosition(RaycastHit hit, Texture2D texture){
			Vector2 pixelUV = hit.textureCoord;
			Vector2 scale = hit.transform.GetComponent<Renderer>().material.mainTextureScale;
			pixelUV.x *= (scale.x*texture.width);
			pixelUV.y *= (scale.y*texture.height);
			return pixelUV;
		}

		/// <summary>
		/// Unlike EventTapRecognizer2, this list accepts DXT5 and no PVRTC formats.
		/// </summary>
		private static bool IsSupportedTextureFormat(TextureFormat textureFormat){
			if(textureFormat==TextureFormat.ARGB32 
				|| textureFormat==TextureFormat.BGRA32
			    || textureFormat==TextureFormat.DXT1
			    || textureFormat==TextureFormat.RGB24
			    || textureFormat==TextureFormat.Alpha8
			    || textureFormat==TextureFormat.DXT5
				|| textureFormat==TextureFormat.RGBA32){
				return true;
			}
			return false;
		}

		public static Vector2 GetPixelPositionFromMesh(RaycastHit hit, Texture2D texture){
			Vector2[] uv = hit.collider.gameObject.GetComponent<MeshFilter>().mesh.uv;

			Vector2 pixelUV = hit.textureCoord;
			// uv[0] gives the offset, and uv[1].x and uv[2].y give the span edges that
			// textureCoord is scaled into before conversion to pixels.
			float x1uv = uv[0].x;
			float y1uv = uv[0].y;
			float x2uv = uv[1].x - uv[0].x;
			float y2uv = uv[2].y - uv[0].y;	
			Vector2 pixelXY = new Vector2 ((pixelUV.x *x2uv + x1uv) * texture.width, 
		                               (pixelUV.y * y2uv + y1uv) * texture.height);


			return pixelXY;
		}

		private static bool GetHittedObject(Vector3 point, out RaycastHit hitted){
			int i = 0;
			RaycastHit hit = new RaycastHit ();

			Vector3 nearPoint = point;
			
			var direction = new Vector3(nearPoint.x, nearPoint.y, 25) - new Vector3(nearPoint.x, nearPoint.y, -25);
			var origin = new Vector3(nearPoint.x, nearPoint.y, -25);
			// Hits without a Renderer or texture, with an unsupported format, or with a pixel
			// alpha of exactly 0 are skipped; the first other hit is returned with true.
			var res = Physics.RaycastAll(origin, direction.normalized, Mathf.Infinity);
			bool ispixel = false;
			
			if (res.Length > 0) {
				RaycastHit[] hitArray = SortByZ(res);
				while (i<hitArray.Length) {
			
					if(hitArray[i].collider.GetComponent<Renderer>()!=null){
						Texture2D texture =  Events.Texture2DFromGameObject(hitArray[i].collider.gameObject);
						if(texture!=null){
							if(IsSupportedTextureFormat(texture.format)){
								Vector2 pixelPosition = Events.GetPixelPositionFromMesh(hitArray[i], texture);
								if(texture.GetPixel((int)pixelPosition.x,(int)pixelPosition.y).a==0){
									i++;
									continue;
								}else{
									ispixel = true;
									hit = hitArray[i];
									break;
								}
							}else{
								Debug.Log("Unsupported format for texture '"+texture.name+"'");
							}
						}
					}
					i++;
				}
			}
			
			
			hitted = hit;
			return ispixel;
		}
		
		public static IntVector2 GetScreenMousePosition2D(){
			Vector3 pos = Input.mousePosition;
			// Flips y to top-down, e.g. y 100 on a 768-high screen gives 668.
			return new IntVector2 (pos.x, Screen.height - pos.y);
		}

		public static Vector2 GetMousePosition2D(){
			// Built from Vector3.zero, so the result is always (0, 0).
			Vector3 pos = Vector3.zero;
			return new Vector2 (pos.x, pos.y);
		}
		public static Vector3 GetMousePosition3D(){
			return Vector3.zero;
		}
	}
}
