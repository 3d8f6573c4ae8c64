/*
 * Throws its Rigidbody2D in an arc to target that rises h above the start. CalculateLaunchData
 * solves the launch velocity and flight time for gravity, and Launch applies them after detaching
 * the object. GetPosition picks a random target and height and returns the point reached after a
 * tenth of the flight, and GetData scores those same values. Once launched, Update turns the
 * object along its velocity, and it destroys the object below y = -2.
 */
using UnityEngine;

public class BallLauncher : MonoBehaviour
{
    public Rigidbody2D ball;
    public Vector2 target;
    public float h = 25;
    /// <summary>
    /// The negative acceleration the arc is solved with. Launch scales 2D gravity to match it.
    /// </summary>
    public float gravity = -18;

    public bool debugPath;
    float targetCheck;
    public bool inshow;
    float targetX;

    void Start()
    {
        ball = GetComponent<Rigidbody2D>();
        ball.gravityScale = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if(inshow == true){
            transform.rotation = Quaternion.LookRotation(ball.velocity); 
        }
        
        if(transform.position.y < -2){
            Destroy(gameObject);
        }

    }

    public void Launch()
    {
        transform.SetParent(null);
        if (ball && ball.GetComponent<Rigidbody2D>())
        {
            // This sets 3D gravity, which the 2D body ignores, so its gravityScale brings 2D
            // gravity to the gravity the arc is computed with.
            Physics.gravity = Vector3.up * gravity;
            // With gravity -18 and Physics2D gravity -9.81, gravityScale is about 1.83.
            ball.gravityScale = gravity / Physics2D.gravity.y;
            ball.velocity = CalculateLaunchData().initialVelocity;
            inshow = true;
        }
        

    }

    LaunchData CalculateLaunchData()
    {
        // Aims 0.5 below target.y.
        float displacementY = target.y - 0.5f - ball.position.y;
        Vector3 displacementXZ = new Vector3(target.x - ball.position.x, 0);
        // Flight time is the rise time to the peak, sqrt(-2h/g), plus the fall time,
        // sqrt(2(dy-h)/g). dy above h makes the second root NaN. With h 4, g -18 and dy 0, each is
        // 0.667 s, for 1.33 s in total.
        float time = Mathf.Sqrt(-2 * h / gravity) + Mathf.Sqrt(2 * (displacementY - h) / gravity);
        // The vertical speed that reaches height h is sqrt(-2gh), which is 12 for the example
        // above.
        Vector3 velocityY = Vector3.up * Mathf.Sqrt(-2 * gravity * h);
        Vector3 velocityXZ = displacementXZ / time;

        // -Sign(gravity) points the vertical part upward when gravity is negative.
        return new LaunchData(velocityXZ + velocityY * -Mathf.Sign(gravity), time);
    }

    /// <summary>
    /// Draws the arc as 10 green debug segments from the current position, using the same launch
    /// data.
    /// </summary>
    void DrawPath()
    {
        LaunchData launchData = CalculateLaunchData();
        Vector3 previousDrawPoint = ball.position;

        int resolution = 10;
        for (int i = 1; i <= resolution; i++)
        {
            float simulationTime = (i / (float)resolution) * launchData.timeToTarget;
            Vector2 displacement = launchData.initialVelocity * simulationTime + Vector3.up * gravity * simulationTime * simulationTime / 2f;
            Vector2 drawPoint = ball.position + displacement;
            Debug.DrawLine(previousDrawPoint, drawPoint, Color.green);
            previousDrawPoint = drawPoint;
        }
    }
    public Vector2 GetPosition()
    {
        // A roll of 0 or 1 out of 0–3 picks an integer x from -3 to -1. Otherwise x is a float
        // from -7 to 2.5.
        int roll = Random.Range(0, 4);
        if (roll <= 1)
        {
            targetX = Random.Range(-3, 0);
        }
        else
        {
            targetX = Random.Range(-7f, 2.5f);
        }
        target = new Vector2(targetX, 0);
        h = Random.Range(0.5f, 5);
        LaunchData launchData = CalculateLaunchData();

           // Returns the point after 10% of the flight time, computed as position + v·t + g·t²/2.
           float simulationTime = 0.1f * launchData.timeToTarget;
            Vector2 displacement = launchData.initialVelocity * simulationTime + Vector3.up * gravity * simulationTime * simulationTime / 2f;
            Vector2 drawPoint = ball.position + displacement;
        return drawPoint;
    }
    public float GetData(){
        // Sums the magnitudes of the last height and target x from GetPosition.
        return Mathf.Abs(h) + Mathf.Abs(targetX);
    }
    struct LaunchData
    {
        public readonly Vector3 initialVelocity;
        public readonly float timeToTarget;

        public LaunchData(Vector3 initialVelocity, float timeToTarget)
        {
            this.initialVelocity = initialVelocity;
            this.timeToTarget = timeToTarget;
        }
    }

}
