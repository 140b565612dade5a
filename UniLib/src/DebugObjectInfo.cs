/*
 * Component exposing integer world and local positions as inspector-visible public fields.
 */
using UnityEngine;


public class DebugObjectInfo : MonoBehaviour {

	public int PositionX;
	public int PositionY;
	public int LocalPositionX;
	public int LocalPositionY;
}
