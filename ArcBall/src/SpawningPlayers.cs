/*
 * When the scene starts, spawns a local ball and keeps it in the static ball field, where the
 * SendPosition RPC finds it. The server then network-spawns player1 at y -6, and a client spawns
 * player2 at y 6 rotated 180 degrees.
 */
using UnityEngine;

public class SpawningPlayers : MonoBehaviour
{

    public GameObject player1;
    public GameObject player2;
    public GameObject GOball;
    public static GameObject ball = null;

    // Use this for initialization
    void Start()
    {


      ball = Instantiate(GOball, new Vector3(0, 0, 0) ,Quaternion.Euler(new Vector3(0, 0, 90))) as GameObject;
        ball.name = "ball";

        if (Network.isServer)
        {
            Debug.Log("SpawningPlayers Server");

            
            Network.Instantiate(player1, new Vector3(0, -6, -1), transform.rotation, 0);
        }
        else
        {
            Debug.Log("SpawningPlayers Client");


            Network.Instantiate(player2, new Vector3(0, 6, -1), Quaternion.Euler(new Vector3(0, 0, 180)), 0);
            // Only the client resets the camera, giving it identity rotation.
            Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }

    }

}
