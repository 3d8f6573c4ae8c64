/*
 * Drives a turret enemy that turns its body, fires its bullet at the player, turns back and
 * repeats, until OnDie breaks it into physics pieces. The turn angle is measured once in Start,
 * but each shot aims at the player's current position. DelayLookAt and DelayBackLockAt start each
 * other in an endless loop that the StopAllCoroutines call in OnDie ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnamyGun : MonoBehaviour
{
    private Vector2 target;
    private Vector2 dirTarget;
    public Transform body;
    private float Angle;
    public GameObject bullet;
    public bool isDie;
    public Transform instantiatePositon;
    public GameObject gun;
    private Vector3 bulletPosition;
    public int hp=2;
    public List<GameObject> postIK = new List<GameObject>();
    public List<GameObject> bodyEnamy = new List<GameObject>();
    private void Start()
    {
        bulletPosition = bullet.transform.localPosition;
        target = Controil.instance.transform.position;
        // Compares the enemy-to-player vector with (-1,0). For a player at offset (-3,-4) the
        // difference is (2,4), about 63.4 degrees with a positive sign. At offset (3,4) it is
        // (-4,-4), 135 degrees, made negative because the player is higher.
        Angle = AngleBetweenVector2(Controil.instance.transform.position - this.transform.position, new Vector2(this.transform.position.x - 1, this.transform.position.y) - new Vector2(this.transform.position.x, this.transform.position.y));
        StartCoroutine(DelayLookAt());
    }

    public void OnDie()
    {
        // The flag makes death run once, so coins, the spawn-point return and destruction are not
        // repeated on later calls.
        if (!isDie)
        {
            ManagerEnamy.instance.tranformEnamy.Add(instantiatePositon);
            ManagerEnamy.instance.enamyOnSceen.Remove(gameObject);
            Manageritem.instance.AddCoin(6);
            isDie = true;
            StopAllCoroutines();
            for (int i =0; i< postIK.Count;i++)
            {
                postIK[i].SetActive(false);
            }
            for(int i =0; i < bodyEnamy.Count; i++)
            {
                // Every entry must carry a Rigidbody2D, or this lookup throws.
                if (bodyEnamy[i].GetComponent<Rigidbody2D>().bodyType != RigidbodyType2D.Dynamic)
                {
                    bodyEnamy[i].GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                }
                if (bodyEnamy[i].name == "than")
                {
                    bodyEnamy[i].transform.SetParent(gun.transform.parent);
                }
            }
            gun.AddComponent<Rigidbody2D>();
            gun.GetComponent<BoxCollider2D>().enabled = true;
           bullet.GetComponent<Rigidbody2D>().gravityScale = 1;
            // Once detached, the gun is no longer destroyed with the enemy, hence its own Destroy
            // below.
            gun.transform.SetParent(null);
            Destroy(gameObject, 3);
            Destroy(bullet, 3);
            Destroy(gun, 3);
        }
    }
    private IEnumerator DelayLookAt()
    {
       
        yield return new WaitForSeconds(2);
        
        // The cast binds before the doubling, so 63.4 gives 126 steps of 0.5 degrees, about 63
        // degrees over at least 1.26 s. A negative Angle gives no steps.
        for (int i=0; i < (int)Angle*2; i++)
        {
            yield return new WaitForSeconds(0.01f);
            body.Rotate(0, 0, 0.5f);
        }
        yield return new WaitForSeconds(2);
        bullet.GetComponent<B41Bullet>().OnShoot((Controil.instance.transform.position- this.transform.position).normalized);
        StartCoroutine(DelayBackLockAt());
    }
    private IEnumerator DelayBackLockAt()
    {
        yield return new WaitForSeconds(2);
        for (int i = 0; i < (int)Angle * 2; i++)
        {
            yield return new WaitForSeconds(0.01f);
            body.Rotate(0, 0, -0.5f);
        }
        StartCoroutine(DelayLookAt());
        bullet.SetActive(true);
        // The bullet is put back at the local position saved in Start, ready for the next shot.
        bullet.transform.localPosition = bulletPosition;
    }

    // Update is called once per frame
    void Update()
    {

    }

    float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
    {
        Vector2 difference = vec2 - vec1;
        float sign = (vec2.y < vec1.y) ? -1.0f : 1.0f;
        return Vector2.Angle(Vector2.right, difference) * sign;
    }
}
