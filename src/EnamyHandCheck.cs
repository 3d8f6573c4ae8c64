using UnityEngine;

/// <summary>
/// Enemy hand collider: starts as a trigger so it can overlap the body, then turns solid after it
/// leaves it.
/// </summary>
public class EnamyHandCheck : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }
    private void OnTriggerExit2D(Collider2D coll)
    {
        // Matched by object name, so renaming the "Body" object stops this switch.
        if (coll.gameObject.name == "Body")
        {
            GetComponent<Collider2D>().isTrigger = false;
        }
    }

}
