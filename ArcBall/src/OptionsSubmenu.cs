/*
 * Options screen: at start it shows the buttons that match the saved sound and vibration settings.
 * On each press it raycasts from the main camera and acts on the object hit, chosen by its name.
 * Quality buttons switch between the lowest and highest quality levels, sound buttons set and save
 * the volume, and vibration buttons save through the vibration property. Each button hides itself
 * and shows its partner.
 */
using UnityEngine;

public class OptionsSubmenu : MonoBehaviour {

	Ray ray;
	RaycastHit rayCastHit;
		
	/// <summary>
	/// Stored as int 1 or 0 under "vibration". A missing key defaults to 1, and any nonzero value
	/// reads as true.
	/// </summary>
	public static bool vibration {
		get {
			int tmp = PlayerPrefs.GetInt("vibration", 1);
			if(tmp == 0)
				return false;
			else
				return true;
		}
		set {
			if(value == true){
				PlayerPrefs.SetInt("vibration", 1);
			}
			else{
				PlayerPrefs.SetInt("vibration", 0);
			}
		}
	}

	string[] quality;

	// Use this for initialization
	void Start () {
		// Only the length is used, to find the highest quality index.
		quality = QualitySettings.names;

		// Only "0" counts as off; "1" and the "null" default both show the off button.
		string isSet = PlayerPrefs.GetString("Sound", "null");
		if(isSet == "0")
		{
			Utils.HideGameObject (GameObject.Find("soundOptionOffButton"));
			Utils.ShowGameObject (GameObject.Find("soundOptionOnButton"));
		}
		else
		{
			Utils.HideGameObject (GameObject.Find("soundOptionOnButton"));
			Utils.ShowGameObject (GameObject.Find("soundOptionOffButton"));
		}

		if(vibration) {
			Utils.HideGameObject (GameObject.Find("vibrationOptionOnButton"));
			Utils.ShowGameObject (GameObject.Find("vibrationOptionOffButton"));
		}
		else {
			Utils.HideGameObject (GameObject.Find("vibrationOptionOffButton"));
			Utils.ShowGameObject (GameObject.Find("vibrationOptionOnButton"));
		}
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			
			
			// Dispatch goes by the hit transform's name, so renaming a scene object disables its
			// case.
			if(Physics.Raycast(ray, out rayCastHit)){
				switch(rayCastHit.transform.name)
				{
				case "backArrow":
					GetComponent<AudioSource>().Play ();
					break;
					
				case "highButton":
					GetComponent<AudioSource>().Play ();
					// Highest index is names.Length - 1; six levels give 5.
					QualitySettings.SetQualityLevel(quality.Length-1);
					Utils.HideGameObject(rayCastHit.collider.gameObject);
					Utils.ShowGameObject(GameObject.Find("lowButton"));
					break;
					
				case "lowButton":
					GetComponent<AudioSource>().Play ();
					QualitySettings.SetQualityLevel(0);
					Utils.HideGameObject(rayCastHit.collider.gameObject);
					Utils.ShowGameObject(GameObject.Find("highButton"));
					break;
					
				case "soundOptionOnButton":
					GetComponent<AudioSource>().Play ();
					AudioListener.volume = 1;
					PlayerPrefs.SetString("Sound", "1");
					Utils.HideGameObject(rayCastHit.collider.gameObject);
					Utils.ShowGameObject(GameObject.Find("soundOptionOffButton"));
					break;
					
				case "soundOptionOffButton":
					GetComponent<AudioSource>().Play ();
					AudioListener.volume = 0;
					PlayerPrefs.SetString("Sound", "0");
					Utils.HideGameObject(rayCastHit.collider.gameObject);
					Utils.ShowGameObject(GameObject.Find("soundOptionOnButton"));
					break;
					
				case "vibrationOptionOnButton":
					Utils.HideGameObject(rayCastHit.collider.gameObject);
					Utils.ShowGameObject(GameObject.Find("vibrationOptionOffButton"));
					vibration = true;
					break;
					
				case "vibrationOptionOffButton":
					Utils.HideGameObject(rayCastHit.collider.gameObject);
					Utils.ShowGameObject(GameObject.Find("vibrationOptionOnButton"));
					vibration = false;
					break;
				}
			}
		}
	}
}
