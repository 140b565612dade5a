/*
 * Unity component whose OnCompletition call forwards to the OnComplete delegate.
 */
using UnityEngine;

public class CompletitionHelper : MonoBehaviour {

	public System.Action OnComplete;

	public void OnCompletition(){
		OnComplete ();
	}
}
