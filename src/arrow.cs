using UnityEngine;

/// <summary>
/// Points a flying arrow along its velocity.
/// </summary>
public class Arrow : MonoBehaviour
{
    public bool inshot;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A zero velocity is skipped because LookRotation needs a non-zero direction.
        if (inshot && GetComponent<Rigidbody2D>().velocity != Vector2.zero)
        {
            transform.rotation = Quaternion.LookRotation(GetComponent<Rigidbody2D>().velocity);

        }
    }
}
