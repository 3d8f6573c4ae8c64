using UnityEngine;

/// <summary>
/// Holds no behaviour in this code.
/// </summary>
public class CheckHandEnamy : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
