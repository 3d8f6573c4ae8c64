/*
 * Reacts when this object's 2D collider touches one tagged "playerbody". It takes 100 from
 * checkDie on the root's Controil, and once that is zero or less it updates the HP slider, calls
 * OnDie and pushes the hit body in a random direction. Every such contact also calls
 * Manageritem.CheckHp at this position and spawns an effect that is destroyed after one second.
 */
using UnityEngine;

public class EnamyrunAcyack : MonoBehaviour
{
    public GameObject instanceefct;

    float force = 5000;
    float forcePosition = 1;
    // Use this for initialization
    void Start ()
    {
		
	}
	
	void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "playerbody")
        {
            if (coll.transform.root.gameObject.GetComponent<Controil>())
            {
                coll.transform.root.gameObject.GetComponent<Controil>().checkDie -= 100;
                if (coll.transform.root.gameObject.GetComponent<Controil>().checkDie <= 0)
                {
                    // If Controil.instance.checkDie is 0, the slider coroutine makes no steps and
                    // only turns the slider red.
                    Uimanager.instance.StartCoroutine(Uimanager.instance.ChanGevalueSlide(Controil.instance.checkDie));

                    coll.transform.root.gameObject.GetComponent<Controil>().OnDie();
                    coll.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(Random.Range(-force, force), Random.Range(-force, force)), new Vector2(Random.Range(-forcePosition, forcePosition), Random.Range(-forcePosition, forcePosition)));
                }
            }
            Manageritem.instance.CheckHp(transform.position);
            GameObject ob = Instantiate(instanceefct, transform.position, Quaternion.identity);
            Destroy(ob, 1f);
        }
    }
}
