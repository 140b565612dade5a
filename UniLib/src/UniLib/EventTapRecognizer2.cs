/*
 * Ties Fire1 presses to one view through physics raycasts. While Fire1 is held, or on its release
 * frame, a ray along +z through Events.GetMousePosition3D picks the first hit by ascending z whose
 * texture pixel under the hit is not fully transparent. That object and all its transform
 * ancestors are merged into tappedObjects. Handle then calls the view's TapEvent callbacks when
 * the view's game object is in that list, using double and long press flags that TouchDown keeps
 * across frames. The error-level Obsolete attribute makes any use of this type fail to build.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UniLib{

	[System.Obsolete("Old and unsupported",true)]
	public class EventTapRecognizer2{
		/// <summary>
		/// True from a held-button poll until a release is seen in GetUnhittedObject or Handle.
		/// </summary>
		public bool touchDown = false;
		
		/// <summary>
		/// Time.time stamps of the first tap of a possible double tap and of the current press
		/// start.
		/// </summary>
		private float timerForDoubleTouch = 0, timerForLongTouch = 0;
		private bool tappedOnce = false, longTouchStarted = false;
		private bool isDoubleTouch=false, isLongTouch=false;
		/// <summary>
		/// Keeps TouchDown from starting a new press until GetUnhittedObject sees a release.
		/// </summary>
		private bool didReleaseButton = true;
		

		private IntVector2 position;
		private List<GameObject> tappedObjects = new List<GameObject>();
		/// <summary>
		/// Shared by the hit lookups; the private raycast overwrites it with a default hit, whose
		/// collider is null, when nothing opaque is found.
		/// </summary>
		private RaycastHit hit = new RaycastHit ();

		
		public void Handle(UIView view){
			// Null when nothing was hit, so tappedObjects keeps its earlier contents until a
			// release or an out-of-bounds pointer clears it.
			List<GameObject> objects = GetHittedObjects ();
			if(objects!=null){
					AddToTappedObjects(objects);
			}
			if (tappedObjects != null) {
				for (int i = 0; i<tappedObjects.Count; i++) {
				        if (tappedObjects [i] == view.GetGameObject ()) {
						    // Each check below can fire on the same call, so a press frame can
						    // also deliver pending double or long flags; the flags are reset only
						    // when this view consumes them.
						    if (Input.GetButtonDown ("Fire1")) {
								(view as TapEvent).OnTouchDown (new IntVector2 (Input.mousePosition.x, Input.mousePosition.y));
							}
							if (isDoubleTouch) {
								Debug.Log ("Double");
								(view as TapEvent).OnDoubleTouch (new IntVector2 (Input.mousePosition.x, Input.mousePosition.y));
								isDoubleTouch = false;
							}
							if (isLongTouch) {
								Debug.Log ("long");
								(view as TapEvent).OnLongTouch (new IntVector2 (Input.mousePosition.x, Input.mousePosition.y));
								isLongTouch = false;
							}
							// Release clears tappedObjects so the next press starts from a fresh
							// hit list.
							if (Input.GetButtonUp ("Fire1")) {
								touchDown = false;
								longTouchStarted = false;
								(view as TapEvent).OnTouchUp (new IntVector2 (Input.mousePosition.x, Input.mousePosition.y));
								tappedObjects.Clear();
							}
							// A pointer on or beyond any screen edge calls OutOfBounds and clears
							// the list; for example, x equal to 0 already counts as outside.
							if (Input.mousePosition.x <= 0 || Input.mousePosition.x >= Screen.width || Input.mousePosition.y <= 0 || Input.mousePosition.y >= Screen.height) {
								(view as TapEvent).OutOfBounds ();
								tappedObjects.Clear();
							}
						}
				}
			}
		}
		/// <summary>
		/// Returns the hit object for an arbitrary point, or null when no opaque pixel lies on the
		/// ray.
		/// </summary>
		protected GameObject GetHittedObject(Vector3 position){
			GetHittedObject(position, out hit);
			if(hit.collider!=null){
				return hit.collider.gameObject;
			}
			return null;
		}


		/// <summary>
		/// Polls while Fire1 is held, so every held frame redoes the raycast.
		/// </summary>
		protected GameObject GetHittedObject(){
			if (Input.GetButton ("Fire1")) {
				touchDown = true;
				return GetObject();
			}
			return null;
		}

		/// <summary>
		/// Acts only on the release frame, and re-arms TouchDown by setting didReleaseButton.
		/// </summary>
		protected GameObject GetUnhittedObject(){
			if (Input.GetButtonUp ("Fire1")) {
				didReleaseButton=true;
				touchDown = false;
				return GetObject();
			}

			return null;
		}

		/// <summary>
		/// TouchDown runs only when something opaque was hit, so press timing is tracked only while
		/// the pointer is over a hit object.
		/// </summary>
		protected GameObject GetObject(){
			GetHittedObject(Events.GetMousePosition3D(), out hit);
			if (hit.collider != null) {
				TouchDown ();
				return hit.collider.gameObject;
			}
			return null;
		}

		/// <summary>
		/// Tries the held poll first, then the release poll; a hit yields the object followed by
		/// each ancestor up to the root, e.g. Button under Panel under Canvas gives Button, Panel,
		/// Canvas.
		/// </summary>
		protected  List<GameObject> GetHittedObjects(){
			List<GameObject> list = new List<GameObject>();
			GameObject gameObject = GetHittedObject();
			if(gameObject==null)
				gameObject = GetUnhittedObject();
			list.Add(gameObject);
				if(gameObject!=null){
				while(gameObject.transform.parent!=null){
					gameObject = gameObject.transform.parent.gameObject;
					list.Add(gameObject);
				}
				return list;
			}
			return null;
		}

		

		//Sort all objects by z position ascending
		private  RaycastHit[] SortByZ(RaycastHit[] a) {
			  // Insertion sort that reorders the array in place and returns it, e.g. z 5, -2, 0
			  // becomes -2, 0, 5.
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


		//search texture2d in gameobject
		private Texture2D Texture2DFromGameObject(GameObject gameObject) {
		    // _MainTex is tried before _ParticleTexture; the as cast yields null for textures that
		    // are not Texture2D.
		    string[] textures = {
		        "_MainTex",
		        "_ParticleTexture"
		    };
		    for (int i = 0; i < textures.Length; i++) {
		        if(gameObject.GetComponent<Renderer>().material.HasProperty(textures[i])){
		            return gameObject.GetComponent<Renderer>().material.GetTexture(textures[i]) as Texture2D;
		        }
		    }
		    return null;
		}

	    //Get pixel position from object that is in front of the camera
		private Vector2 GetPixelPosition(RaycastHit hit, Texture2D texture){
		    // Scales textureCoord by mainTextureScale and the texture size, e.g. (0.5, 0.25) with
		    // scale 1 on a 128x128 texture gives (64, 32).
		    Vector2 pixelUV = hit.textureCoord;
		    Vector2 scale = hit.transform.GetComponent<Renderer>().material.mainTextureScale;
		    pixelUV.x *= (scale.x*texture.width);
		    pixelUV.y *= (scale.y*texture.height);
		    return pixelUV;
		}

		//Get pixel position from object if it's sprite
		private Vector2 GetPixelPositionFromMesh(RaycastHit hit, Texture2D texture){
		    Vector2[] uv = hit.collider.gameObject.GetComponent<MeshFilter>().mesh.uv;
		    Vector2 pixelUV = hit.textureCoord;
		    // Maps textureCoord into the UV span from uv[0] to uv[1].x and uv[2].y, then to
		    // pixels; e.g. uv[0] (0.5, 0), uv[1].x 1, uv[2].y 0.5 and coord (0.5, 0.5) on 256x256
		    // give (192, 64).
		    float x1uv = uv[0].x;
		    float y1uv = uv[0].y;
		    float x2uv = uv[1].x - uv[0].x;
		    float y2uv = uv[2].y - uv[0].y;
		    Vector2 pixelXY = new Vector2((pixelUV.x *x2uv + x1uv) * texture.width,
					                        (pixelUV.y * y2uv + y1uv) * texture.height);
		    return pixelXY;
		}


	    
	    //check if object is tapped and took object
		private bool GetHittedObject(Vector3 point, out RaycastHit hitted) {
		    int i = 0;
		    RaycastHit hit = new RaycastHit ();

		    Vector3 nearPoint = point;
		 
		    // The ray starts at z -25 and points along +z with no length limit; the direction
		    // normalizes to (0, 0, 1).
		    var direction = new Vector3(nearPoint.x, nearPoint.y, 25) - new Vector3(nearPoint.x, nearPoint.y, -25);
		    var origin = new Vector3(nearPoint.x, nearPoint.y, -25);
		    var res = Physics.RaycastAll(origin, direction.normalized, Mathf.Infinity);
		    bool ispixel = false;
		 
		    if (res.Length > 0) {
		        RaycastHit[] hitArray = SortByZ(res);
		        while (i<hitArray.Length) {
		 
		            // Hits lacking a Renderer or texture, or with an unsupported format, are
		            // passed over, as are hits whose pixel alpha is exactly 0; the first remaining
		            // hit wins.
		            if(hitArray[i].collider.GetComponent<Renderer>()!=null){
		                Texture2D texture =  Texture2DFromGameObject(hitArray[i].collider.gameObject);
		                if(texture!=null){
		                    if(IsSupportedTextureFormat(texture.format)){
		                        Vector2 pixelPosition = GetPixelPositionFromMesh(hitArray[i], texture);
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
		 
		 
		    // With no qualifying hit, hitted is a default RaycastHit and the method returns false.
		    hitted = hit;
		    return ispixel;
		}

		/// <summary>
		/// Only these formats go on to the pixel test; other formats are logged and skipped on
		/// every cast.
		/// </summary>
		private bool IsSupportedTextureFormat(TextureFormat textureFormat){
		    if(textureFormat==TextureFormat.ARGB32
		        || textureFormat==TextureFormat.RGBA32
		        || textureFormat==TextureFormat.BGRA32
		        || textureFormat==TextureFormat.RGB24
		        || textureFormat==TextureFormat.Alpha8
		        || textureFormat==TextureFormat.DXT1
		        || textureFormat==TextureFormat.PVRTC_RGB2
		        || textureFormat==TextureFormat.PVRTC_RGB4
		        || textureFormat==TextureFormat.PVRTC_RGBA2
		        || textureFormat==TextureFormat.PVRTC_RGBA4){
		        return true;
		    }
		    return false;
		}

		private void TouchDown(){
			// Runs only on the press frame after a release, so one press counts once even though
			// every held frame calls this.
			if (Input.GetButtonDown ("Fire1")&&didReleaseButton) {
				didReleaseButton=false;
				longTouchStarted=true;
				timerForLongTouch=Time.time;
				if(tappedOnce){
					// The second press resets tappedOnce either way, so presses at 1.0 s and 1.5 s
					// make a double tap, while at 1.0 s and 1.8 s neither counts and a third press
					// starts a new pair.
					if(Time.time - timerForDoubleTouch < 0.7f){
						isDoubleTouch = true;
					}
					tappedOnce = false;
				}else{
					tappedOnce = true;
					timerForDoubleTouch=Time.time;
					isDoubleTouch = false;
				}
			}
			// longTouchStarted is cleared after firing, so a press held past 1 s raises
			// isLongTouch once.
			if (Input.GetButton ("Fire1") && longTouchStarted) {
				if(Time.time-timerForLongTouch>1f){
					isLongTouch = true;
					longTouchStarted = false;
				}else
					isLongTouch = false;
			}
		}

		private void AddToTappedObjects(List<GameObject> objects){
				for (int i=0; i<objects.Count; i++) {
					// Skips objects already stored, compared with Equals, so ancestors shared by
					// successive hits appear once.
					if(tappedObjects.Exists((GameObject e) => e.Equals(objects[i])) == false){
						tappedObjects.Add(objects[i]);
					}
				}
		}
	}

}
