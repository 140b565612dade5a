/*
 * An empty base class, used by MenuOpponentsNetworkController.
 */
using UnityEngine;

public class ViewController {
	public ViewController() {
	}
}
