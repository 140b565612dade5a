/*
 * On Start the component builds Main with itself, initializes it with the overridable 2D camera
 * and build type, then reports scene 0 loaded; the base Camera2D logs an error and returns null.
 */
using UnityEngine;
using UniLib;


namespace UniLib
{
	public class AppDelegate:MonoBehaviour
	{
	

		void Start ()
		{
			Main main = new Main (this);
			main.Init (Camera2D (), BuildTypeOption ());

			OnSceneWasLoaded(0);
		}

		protected virtual void OnSceneWasLoaded (int scene){

		}

		protected virtual Camera Camera2D(){

			Log.Error ("Override Camera2D method to provide 2D camera for UI.");
			return null;
		}
	
		protected virtual BuildType BuildTypeOption(){
			return BuildType.Debug;
		}

	}

	public enum BuildType{
		Release, Debug, Versions, Unity
	}
}
