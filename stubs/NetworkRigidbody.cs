// Stand-in for NetworkRigidbody, the script Unity's networking examples ship to keep a body's
// state the same on every peer. Here one process plays both ends, so there is nothing to send.
using UnityEngine;

public class NetworkRigidbody : MonoBehaviour
{
}
