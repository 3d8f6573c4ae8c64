/*
 * Steers a Rigidbody2D at a constant 20 units per second. While ManagerEnamy lists enemies it
 * heads for EnamyTaget; otherwise it wanders, picking a new random direction every 0.3 to 0.6
 * seconds. OnFalseObject stops all steering.
 */
using UnityEngine;

public class TestMove : MonoBehaviour
{
    public float speed;

    public Vector2 speedMove;
    public Vector2 speedMoveTo;

    public float timeCount;

    float timeCountChange = 0.5f;

    public bool isFalseActive;

	// Use this for initialization
	void Start ()
    {
        DirectionChange();
    }

    public void DirectionChange()
    {
        speedMoveTo = new Vector2(Random.Range(-speed, speed), Random.Range(-speed, speed));
        speedMoveTo = speedMoveTo.normalized;
        // The goal always has length 2, unless both random parts are 0, in which case normalized
        // gives zero.
        speedMoveTo = speedMoveTo * 2f;
    }
	// Update is called once per frame
	void FixedUpdate ()
    {
        if (isFalseActive)
        {
            return;
        }
        if (ManagerEnamy.instance)
        {
            
            if (ManagerEnamy.instance.HaveEnamy())
            {

                speedMoveTo = ManagerEnamy.instance.EnamyTaget().position - transform.position;
                speedMoveTo = speedMoveTo.normalized;
                speedMoveTo = speedMoveTo * 2f;
            }
            else
            {
                timeCount += Time.deltaTime;
                if (timeCount > timeCountChange)
                {
                    timeCountChange = Random.Range(0.3f, 0.6f);
                    timeCount = 0;
                    DirectionChange();
                }
            }
            if (speedMove != speedMoveTo)
            {
                // Turning is limited to 6 units per second. With a 0.02 second step that is 0.12
                // per step, so a full reversal (distance 4) takes about 34 steps.
                speedMove = Vector2.MoveTowards(speedMove, speedMoveTo, 6 * Time.deltaTime);
            }
            GetComponent<Rigidbody2D>().velocity = speedMove.normalized * 20;
            // LookRotation points the object's forward axis along the velocity.
            transform.rotation = Quaternion.LookRotation(GetComponent<Rigidbody2D>().velocity);

        }
    }
    public void OnFalseObject()
    {
        isFalseActive = true;
    }
}
