/*
 * Turns fast sideways paddle motion into curve shots. Each frame acc adds the x distance moved and
 * decays toward zero; when its size exceeds _g.neededPaddleAccelerateForCurve, the time is
 * recorded. A ball hit within 0.5 s of that time gets a Curveball whose force scales with acc and
 * the CPU AI level, and the lower paddle earns 50 bonus points.
 */
using System;
using UnityEngine;

public class Paddle: MonoBehaviour {

    public Action OnCurve;
    public event Action<Collision> BallOnCollisionEnter;

	private float lastXPosition;
	public bool upper;
	public bool lower;

	private bool speedUp;

	/// <summary>
	/// Signed motion total, positive after moving right; decays at 100 units per second.
	/// </summary>
	public float acc;
	private float force;

    private float lastCurveTime;

    void OnGUI() {
        if(_g.test)
        {
            GUI.contentColor = Color.black;
            if (lower)
            {
                if (IsCurve(acc))
                {
                    GUI.Label(new Rect(0, 0, 100, 100), "CURVE");
                }
                else
                {
                    GUI.Label(new Rect(0, 0, 100, 100), "Acc: " + acc);
                }
            }
        } 
    }




	void Update() 
	{
		if (IsCurve(acc))
		{
            lastCurveTime = Time.realtimeSinceStartup;
		}
		if (!speedUp)
		{


            acc += (transform.position.x - lastXPosition);
            lastXPosition = transform.position.x;

            acc = StableToValue(acc, 0 , 100);
        }
    }

    // Returns immediately after reaching destination value
    public static float StableToValue(float currentValue, float targetValue, float damping) {

        float damping_ = damping * Time.deltaTime;
        float newValue = currentValue;

        if (currentValue < targetValue) {
            newValue += damping_;
        }
        else if (currentValue > targetValue) {
            newValue -= damping_;
        }

        if (newValue > targetValue && currentValue < targetValue || newValue < targetValue && currentValue > targetValue)
        {
            return targetValue;
        }

        return newValue;
    }

    void CurveAction(Collision collision, float deltaX) {

        // Invoked directly, so OnCurve must be assigned before a curve hit.
        OnCurve();

        var ball = collision.gameObject.AddComponent<Curveball>();
        // Uses only the size of acc, and the upper paddle negates it to flip the y direction. The
        // int cast makes the AI level's enum value a multiplier.
        force = Mathf.Abs(acc) * 100 * ((int)Player.GetCPUAI());
        if (upper)
            force = -force;

	    // deltaX is acc, so the x push opposes the paddle's motion, randomized by up to 20 percent
	    // either way.
	    ball.Init(collision.gameObject, new Vector3(-deltaX * UnityEngine.Random.Range(0.8f, 1.2f) * 100 * ((int)Player.GetCPUAI()), force, 0));
	}

	bool IsCurve(float acc)
	{
        return Mathf.Abs(acc) > _g.neededPaddleAccelerateForCurve;
	}

    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.tag == "ball") {
            // A previous Curveball is removed on every ball hit, so a new curve never stacks on an
            // old one.
            if (collision.gameObject.GetComponent<Curveball>() != null) {
                Destroy(collision.gameObject.GetComponent<Curveball>());
            }

            if(Time.realtimeSinceStartup - lastCurveTime < 0.5f) {
                if(lower) {
                    _g.additionalPoints += 50;
                }
                CurveAction(collision, acc);
            }
            
            if (BallOnCollisionEnter != null) {
                BallOnCollisionEnter(collision);
            }
        }
    }
}
