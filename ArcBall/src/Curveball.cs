/*
 * Temporary component that, after Init, adds curveVector as a force to the ball's rigidbody every
 * frame. InitAgain mirrors the force's x, and Ball calls it on wall hits. The component destroys
 * itself 1.5 seconds after its first Update, counting from before Init too.
 */
using UnityEngine;

public class Curveball : MonoBehaviour
{
    private const float curveTime = 1.5f;
    private GameObject ball;
    private Vector3 curveVector = new Vector3(0, 0, 0);
    private bool inited = false;
    private float elapsedCurveTime = 0f;

    public void Init(GameObject ball, Vector3 curveVector)
    {
        this.ball = ball;
        this.curveVector = curveVector;
        this.inited = true;
    }

    public void InitAgain()
    {
        curveVector.x = -curveVector.x;
        inited = true;
    }

    void Update()
    {
        elapsedCurveTime += Time.deltaTime;

        if (inited)
        {
            ball.GetComponent<Rigidbody>().AddForce(curveVector);
        }

        if (elapsedCurveTime >= curveTime)
        {
            Destroy(this);
        }
    }
}
