/*
 * Extra wall that hides itself on Awake and is shown by Activate or the ActivateViaNet RPC. Any
 * collision hides it again, and online only the owning peer sends the buffered hide RPC to all
 * peers.
 */
using UnityEngine;

public class ArcanoidPowerUpWall : MonoBehaviour 
{
	void Awake ()
	{
        Utils.HideGameObject(gameObject);
	}

    public void Activate()
    {
        Utils.ShowGameObject(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (Application.loadedLevelName == "MultiPlayerViaInternet")
        {
            if (GetComponent<NetworkView>().isMine)
            {
                GetComponent<NetworkView>().RPC("HideObject", RPCMode.AllBuffered);
            }
        }
        else
        {
            Utils.HideGameObject(gameObject);
        }
    }
	
    [RPC]
    public void ActivateViaNet()
    {
        Utils.ShowGameObject(gameObject);
    }

    [RPC]
    public void HideObject()
    {
        Utils.HideGameObject(gameObject);
    }
}
