/*
 * Holds a button object together with its host data and places the button at a given height.
 */
using UnityEngine;

public class ButtonHost {
	public GameObject button;
	public HostData host;
	
	public ButtonHost(GameObject button, float height, HostData host){
		this.button = button;
		this.host = host;
		this.button.transform.position = new Vector3(0, height, -6.51f);
	}
}
