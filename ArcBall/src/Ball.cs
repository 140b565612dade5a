/*
 * Drives the ball's rigidbody in a plane. StartBall launches it upward at a speed scaled by the AI
 * level. FixedUpdate stores the last movement direction in the static moveVector, raises the
 * target speed slowly, and eases the actual speed toward it under a hard cap. Paddle hits push the
 * ball away from its half, record which paddle touched it last, and re-aim it, with an extra
 * sideways pull for off-centre hits. Pause and UnPause save and restore velocity and toggle any
 * Curveball. The static fields are shared by every Ball.
 */
using UnityEngine;

public class Ball : MonoBehaviour 
{
    private static bool paused;
    /// <summary>
    /// Normalized displacement since the previous physics step; ArtificialIntelligence reads its y.
    /// </summary>
    public static Vector2 moveVector = new Vector2(0.0f, 0.0f);

    float basicMagnitude;
    float targetMagnitude = 0.0f;
    Vector3 savedVelocity = new Vector3();
    Vector3 lastPosition = new Vector3(0.0f, 0.0f, 0.0f);
    Vector3 velocity;
    Vector3 currentVelocity = new Vector3();

    /// <summary>
    /// Holds the name of the last paddle hit; Arcanoid checks it for LowerPaddle.
    /// </summary>
    public static string whoTouchedPaddleLast = string.Empty;

    public GameObject[] ignoredColliders;

    float ai;
    float rotation;

	public void Start () 
	{
        // Every entry needs a Collider, as does this object.
        foreach (GameObject collider in ignoredColliders)
        {
            Physics.IgnoreCollision(collider.GetComponent<Collider>(), GetComponent<Collider>());
        }
	}

    public void StartBall()
    {
        basicMagnitude = 200;

        ai = (int)Player.GetCPUAI();

        // For example, an AI level that casts to 2 with a multiplier of 1 gives 400.
        basicMagnitude = basicMagnitude * ai * Layout.physicsMultiplier;

        targetMagnitude = basicMagnitude;

		GetComponent<Rigidbody>().WakeUp();
        // The random sideways part makes the starting speed slightly above basicMagnitude.
        GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-40.0f, 40.0f), basicMagnitude, 0.0f);
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

        paused = false;

        whoTouchedPaddleLast = string.Empty;
	}

    public void UnPause()
    {
        TrySetCurveState(true);
        GetComponent<Rigidbody>().WakeUp();
        GetComponent<Rigidbody>().velocity = savedVelocity;
        paused = false;
    }

    public void Pause()
    {
        TrySetCurveState(false);
        // Velocity is saved before Sleep so UnPause can restore it.
        savedVelocity = GetComponent<Rigidbody>().velocity;
        GetComponent<Rigidbody>().Sleep();
        paused = true;
    }

    void TrySetCurveState(bool enabled)
    {
        Curveball c = GetComponent<Curveball>();
        if (c != null)
        {
            c.enabled = enabled;
        }
    }

    public void Stop()
    {
        paused = true;
        // Removing Curveball stops any further curve force.
        Destroy(GetComponent<Curveball>());
        Debug.Log("Ball stopped");
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GetComponent<Rigidbody>().Sleep();
    }

    private Vector2 Vec3toVec2(Vector3 vector)
    {
        return new Vector2(vector.x, vector.y);
    }

    void Awake()
    {
        // The Vector2 converts back to a Vector3 with z set to 0.
        lastPosition = Vec3toVec2(transform.position);
    }

    void FixedUpdate()
    {
        if (paused == false)
        {
            CalcMoveDirection();
            GetComponent<Rigidbody>().rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, rotation));
            // Target speed grows by 3 times physicsMultiplier per second, so it is 30 higher after
            // ten seconds at a multiplier of 1.
            targetMagnitude += Time.deltaTime * 3f * Layout.physicsMultiplier;

            if (targetMagnitude != 0.0f || GetComponent<Rigidbody>().velocity != Vector3.zero)
            {
                Vector3 v = GetComponent<Rigidbody>().velocity;
                float magnitudeToSave = v.magnitude;

                magnitudeToSave = Paddle.StableToValue(magnitudeToSave, targetMagnitude, 30.0f);
                // Normalizing and rescaling changes only the speed; a zero velocity stays zero, so
                // this does not restart a stopped ball.
                v.Normalize();
                v *= magnitudeToSave;

                GetComponent<Rigidbody>().velocity = v;

                currentVelocity = v;
            }

            GetComponent<Rigidbody>().velocity = Vector3.ClampMagnitude(GetComponent<Rigidbody>().velocity, 500f * Layout.physicsMultiplier);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (paused == false)
        {
            Vector3 additionalForce = new Vector3();

            if (collision.gameObject.name.Contains("Wall"))
            {
                if (GetComponent<Curveball>() != null)
                {
                    GetComponent<Curveball>().InitAgain();
                }
            }

            if (collision.gameObject.name == "LowerPaddle" || collision.gameObject.name == "UpperPaddle")
            {
                // The integer Random.Range(1, 3) yields 1 or 2, so the push is one or two times
                // the scaled target.
                float force = targetMagnitude * ai * Layout.physicsMultiplier * Random.Range(1, 3);

                // The push always points toward the other half of the field, y = 0 being the
                // dividing line.
                if (transform.position.y > 0.0f)
                {
                    GetComponent<Rigidbody>().AddForce(new Vector3(0.0f, -force, 0.0f));
                }
                else
                {
                    GetComponent<Rigidbody>().AddForce(new Vector3(0.0f, force, 0.0f));
                }

                whoTouchedPaddleLast = collision.gameObject.name;

                foreach (ContactPoint contact in collision.contacts)
                {
                    if (contact.thisCollider == this.GetComponent<Collider>())
                    {
                        // Sideways offset of the ball from the paddle centre; only the last
                        // matching contact counts.
                        additionalForce = new Vector3(contact.thisCollider.transform.position.x - contact.otherCollider.transform.position.x, 0.0f, 0.0f);
                    }
                }
            }

            // Sound and re-aiming apply only to bodies with a Rigidbody or with Wall in their
            // name.
            if (collision.gameObject.GetComponent<Rigidbody>() != null || collision.gameObject.name.Contains("Wall"))
            {
                GetComponent<AudioSource>().Play();
                ReaimAfterBounce(additionalForce);
            }
        }        
    }

    /// <summary>
    /// Keeps the last eased speed while changing direction: it adds a random vertical boost of 1 to
    /// 1.25 times, adds eight times the paddle offset (an offset of 0.1 adds 0.8 to x), and
    /// steepens shots whose unit x exceeds 0.5 so they do not travel too flat.
    /// </summary>
    void ReaimAfterBounce(Vector3 additionalForce = new Vector3())
    {
        Vector3 v = GetComponent<Rigidbody>().velocity;
        v.Normalize();
        v *= currentVelocity.magnitude;
        float magnitudeSaved = v.magnitude;
        
        // The 1.25f argument selects the float overload, so the factor is continuous.
        v.y *= Random.Range(1, 1.25f);
        
        v += additionalForce * 8;
        v.Normalize();
        
        if (Mathf.Abs(v.x) > 0.50f)
        {
            v.y *= 1.4f;
            
            if (v.y > 0.0f)
            {
                v.y += 0.02f;
            }
            else
            {
                v.y -= 0.02f;
            }
        }
        
        v *= magnitudeSaved;

        GetComponent<Rigidbody>().velocity = v;
    }

    void CalcMoveDirection()
    {
        // Yields zero when the ball has not moved since the last step.
        moveVector = Vec3toVec2(Vector3.Normalize(transform.position - lastPosition));
        lastPosition = transform.position;
    }

    internal static bool IsPaused()
    {
        return paused;
    }
}
