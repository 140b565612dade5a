/*
 * Game-mode hooks for round wins, level reset, per-frame update and upper-paddle steering.
 */
using UnityEngine;

interface IGameplayControllerDelegate
{
	void OnNormalGameStateEvent();
	void OnPaddleUpWinRoundEvent();
	void OnPaddleDownWinRoundEvent();
	void OnResetLevelEvent();
	void OnUpdateEvent();
	void OnUpperPaddleUpdateEvent(Transform upperPaddle, Transform ball);
}
