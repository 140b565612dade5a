using UnityEngine;

/// <summary>
/// Hides and shows an object by turning its renderers and colliders, its children's too, off and
/// on; the object stays active, so GameObject.Find still finds it.
/// </summary>
public static class Utils {
	public static void HideGameObject(GameObject gameObject) {
		SetShown(gameObject, false);
	}

	public static void ShowGameObject(GameObject gameObject) {
		SetShown(gameObject, true);
	}

	static void SetShown(GameObject gameObject, bool value) {
		foreach(var renderer in gameObject.GetComponentsInChildren<Renderer>())
			renderer.enabled = value;
		foreach(var collider in gameObject.GetComponentsInChildren<Collider>())
			collider.enabled = value;
	}
}
