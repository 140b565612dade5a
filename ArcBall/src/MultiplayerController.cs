/*
 * Every game-mode hook has an empty body, so this controller adds no behaviour to rounds, resets
 * or updates.
 */
using UnityEngine;

public class MultiplayerController : IGameplayControllerDelegate
{
	public MultiplayerController()
	{
		
	}

  public void OnNormalGameStateEvent()
  {
    
  }

  public void OnPaddleUpWinRoundEvent()
  {
    
  }

  public void OnPaddleDownWinRoundEvent()
  {
    
  }

  public void OnResetLevelEvent()
  {
    
  }

  public void OnUpdateEvent()
  {
    
  }

  public void OnUpperPaddleUpdateEvent(Transform upperPaddle, Transform ball)
  {
    
  }
}
