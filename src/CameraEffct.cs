/*
 * Shakes the camera. VidrateCamera, run as a coroutine through the static instance, jitters the
 * position up to 0.1 around the spot saved at Start 40 times, then restores it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraEffct : MonoBehaviour
{
    Vector3 startPosition;
    public static CameraEffct instance;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        startPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public IEnumerator VidrateCamera()
    {
        for(int i = 0 ; i < 40;i++){
            // Each pass first resets to the start position, so the offsets never add up.
            transform.position = startPosition;
        
        yield return new WaitForSeconds(0.005f);
      
         transform.position = new Vector3(transform.position.x+Random.Range(-0.1f,0.1f),
            transform.position.y+Random.Range(-0.1f,0.1f),
            transform.position.z);
        yield return new WaitForSeconds(0.005f);
        }
         transform.position = startPosition;
    }
}
