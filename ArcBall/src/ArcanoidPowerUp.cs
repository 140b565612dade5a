/*
 * Power-up that picks its type on Start: an extra border with additionalBorderChance percent,
 * otherwise points. It then sets the matching texture and looks up the border wall that belongs to
 * its direction. When the object named 1SimplePaddle enters its trigger, a border power-up shows
 * that wall and the power-up destroys itself. Online, the wall is shown through a buffered RPC
 * sent only by the owning peer.
 */
using UnityEngine;

public class ArcanoidPowerUp : MonoBehaviour 
{
    public PowerUpDirection direction;

	void Start ()
    {
        // The integer Random.Range gives 0 to 99, so a chance of 20 means 20 of 100 outcomes.
        if (Random.Range(0, 100) < additionalBorderChance)
        {
            powerUpType = PowerUpType.additionalBorder;
        }
        else
        {
            powerUpType = PowerUpType.additionalPoints;
        }

        SetProperTexture();

		// direction must already be set, for example through SetDirectionUp or SetDirectionDown;
		// otherwise both wall references stay null.
		if(direction == PowerUpDirection.Up)
		{
			arcanoidPowerUpWall = GameObject.Find("AdditionalBorderUp").GetComponent<ArcanoidPowerUpWall>();
			arcanoidPowerUpWallNet = GameObject.Find("AdditionalBorderUp").GetComponent<NetworkView>();
		}
		else if(direction == PowerUpDirection.Down)
		{
			arcanoidPowerUpWall = GameObject.Find("AdditionalBorderDown").GetComponent<ArcanoidPowerUpWall>();
			arcanoidPowerUpWallNet = GameObject.Find("AdditionalBorderDown").GetComponent<NetworkView>();
		}
    	
		// A points power-up survives only when it moves down in a level other than the two named
		// here.
		if((direction == PowerUpDirection.Up && powerUpType == ArcanoidPowerUp.PowerUpType.additionalPoints) || (Application.loadedLevelName == "nowa" && powerUpType == ArcanoidPowerUp.PowerUpType.additionalPoints) || (Application.loadedLevelName == "MultiPlayerViaInternet" && powerUpType == ArcanoidPowerUp.PowerUpType.additionalPoints))
		{
			Destroy(gameObject); 
		}
	}

    void SetProperTexture()
    {
        if (powerUpType == PowerUpType.additionalPoints)
        {
            GetComponent<Renderer>().material.mainTexture = texturePowerUpCash;
        }
        else if (powerUpType == PowerUpType.additionalBorder)
        {
            GetComponent<Renderer>().material.mainTexture = texturePowerUpWall;
        }
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider collision)
    {
        // Only the object with this exact name collects the power-up; other triggers are ignored.
        if (collision.gameObject.name == "1SimplePaddle")
        {
            if (powerUpType == PowerUpType.additionalBorder)
            {
                if (Application.loadedLevelName == "MultiPlayerViaInternet")
                {
                    if (GetComponent<NetworkView>().isMine)
                    {
                        arcanoidPowerUpWallNet.GetComponent<NetworkView>().RPC("ActivateViaNet", RPCMode.AllBuffered);
                    }
                }
                else
                {
                    arcanoidPowerUpWall.Activate();
                }
            }
			// Collected power-ups of either type are removed.
			Destroy (gameObject); 
        }
    }

    [RPC]
    public void SetDirectionUp()
    {
        direction = PowerUpDirection.Up;
    }

    [RPC]
    public void SetDirectionDown()
    {
        direction = PowerUpDirection.Down;
    }
	
	enum PowerUpType
	{
        additionalBorder,
        additionalPoints
	}

    public Texture texturePowerUpCash;
    public Texture texturePowerUpWall;

    ArcanoidPowerUpWall arcanoidPowerUpWall;
    PowerUpType powerUpType;
    NetworkView arcanoidPowerUpWallNet;

    public float additionalBorderChance = 20.0f;
    public int pointsForCashBonus = 50;
}
