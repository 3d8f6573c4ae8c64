using UnityEngine;

public class Player : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {

    }
    /// <summary>
    /// Adds a fresh Rigidbody2D with zero velocity each call, so repeated calls stack components.
    /// </summary>
    public void Shot()
    {
        gameObject.AddComponent<Rigidbody2D>();
        GetComponent<Rigidbody2D>().velocity = new Vector2();
    }
    // Update is called once per frame
    void Update ()
    {
	
	}
}
