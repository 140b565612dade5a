/*
 * Moves a paddle sideways to follow touches that land on it, keeping it between two walls. Each
 * frame while the game is not paused, every touch is raycast, and a hit on the paddle sets the
 * target x in temp. The paddle takes that x and is then pushed back inside the inner edges of the
 * walls.
 */
using UnityEngine;

public class Dragging : MonoBehaviour{

    public GameObject paddle;
    public GameObject wallLeft;
    public GameObject wallRight;
    /// <summary>
    /// Holds the target x from the latest paddle hit, then the clamped position written back. It
    /// keeps its value between frames, so without a new hit the paddle stays put.
    /// </summary>
    public Vector3 temp;

    private RaycastHit rayCastHit;
    private Ray ray;

    # region Input
    private void Update() {
    
        if (Ball.IsPaused() == false && Input.anyKey) {
            foreach (var t in Input.touches) {
                TryCalcTemp(t.position);
            }
            paddle.transform.position = new Vector3(temp.x, paddle.transform.position.y, paddle.transform.position.z);
            temp = paddle.transform.position;
            // Right wall centre minus half its width minus half the paddle width gives the largest
            // allowed paddle centre, treating lossyScale as world width. For example, a wall at 5
            // with width 1 and a paddle of width 2 gives 5 - 0.5 - 1 = 3.5.
            float paddleRightMidPoseX = wallRight.transform.position.x - wallRight.transform.lossyScale.x / 2 - paddle.transform.lossyScale.x / 2;
            float paddleLeftMidPoseX = wallLeft.transform.position.x + wallLeft.transform.lossyScale.x / 2 + paddle.transform.lossyScale.x / 2;

            if (paddle.transform.position.x > paddleRightMidPoseX) {
                temp.x = paddleRightMidPoseX;
            }
            else if (paddle.transform.position.x < paddleLeftMidPoseX) {
                temp.x = paddleLeftMidPoseX;
            }
            
            paddle.transform.position = temp;
        }
    }

    private void TryCalcTemp(Vector2 input) {
        
        ray = Camera.main.ScreenPointToRay(input);
        // Only hits on the paddle itself count, so touches elsewhere don't move it; with several
        // hits, the last one wins.
        if (Physics.Raycast(ray, out rayCastHit) && rayCastHit.transform == paddle.transform) {
            temp.x = rayCastHit.point.x;
        }
    }
    #endregion
}
