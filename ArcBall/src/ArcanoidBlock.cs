/*
 * Block component whose collider stays disabled for 1.9 seconds after Start. On collision it
 * raises OnDestroyEvent and may deploy a power-up, which online only the owning peer requests
 * through an RPC. It then destroys itself, and online it also tells every peer to destroy their
 * copy.
 */
using UnityEngine;

public class ArcanoidBlock : MonoBehaviour 
{
    public event System.Action<ArcanoidBlock> OnDestroyEvent;
    public GameObject powerUpGO;
    public Vector2 position;
    public float bonusDeploymentChance = 40.0f;

    void Start()
    {
        GetComponent<Collider>().enabled = false;
        Invoke("ActiveCollider", 1.9f);
    }

    void ActiveCollider()
    {
        GetComponent<Collider>().enabled = true;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (OnDestroyEvent != null)
        {
            OnDestroyEvent(this);
        }
        // The integer Random.Range returns 1 to 99, so a chance of 40 succeeds for 40 of 99
        // values.
        if (Random.Range(1, 100) <= bonusDeploymentChance)
        {
            if (Application.loadedLevelName == "MultiPlayerViaInternet")
            {
                if (GetComponent<NetworkView>().isMine)
                {
                    // AllBuffered keeps the call so peers joining later also receive it.
                    GetComponent<NetworkView>().RPC("DeployPowerUpViaNet", RPCMode.AllBuffered);
                }
            }
            else
            {
                DeployPowerUp();
            }
        }

        if (Application.loadedLevelName == "MultiPlayerViaInternet")
        {
            GetComponent<NetworkView>().RPC("Destruction", RPCMode.AllBuffered);
        }

        Destroy(gameObject);
    }

    void DeployPowerUp()
    {
        if (powerUpGO != null)
        {
        }
    }

    [RPC]
    void DeployPowerUpViaNet()
    {
        if (powerUpGO != null)
        {
        }
    }

    [RPC]
    void Destruction()
    {
        Destroy(gameObject);
    }
}
