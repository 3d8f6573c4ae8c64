/*
 * Drives an enemy gun's bullet. OnShoot detaches it from the gun, starts a recoil of the gun and
 * its body, and FixedUpdate moves it at a fixed velocity. Once the bullet is left of the point
 * taken from Controil at Start, or when another script calls DestroyBullet, it goes back under the
 * gun hidden and spawns an effect. Only the pass-by case calls Controil.instance.OnDie.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class B41Bullet : MonoBehaviour
{
    public Vector2 direction;
    public bool shoot;
    GameObject smoke;
    GameObject smokeBullet;
    GameObject gun;
    GameObject body;
    /// <summary>
    /// Keeps the gun transform so DestroyBullet can put the bullet back under it.
    /// </summary>
    Transform parent;
    Vector3 target;
    public GameObject effct;
    void Start()
    {
        shoot = false;
        parent = transform.parent;
        // Read once, so the bullet is tested against where Controil stood at Start.
        target = Controil.instance.transform.position;
        smokeBullet = transform.GetChild(0).gameObject;
        smoke = transform.GetChild(1).gameObject;
        gun = transform.parent.gameObject;
        body = transform.parent.transform.parent.gameObject;
    }
    public void OnShoot(Vector2 dir)
    {
        // The speed is ten times dir.
        direction = dir*10;
        shoot = true;
        smokeBullet.SetActive(true);
        smoke.gameObject.SetActive(true);
        // The smoke is moved under the gun so it stays there when the bullet detaches below.
        smoke.transform.SetParent(transform.parent);
        gameObject.SetActive(true);
        StartCoroutine(DelayShoot(gun, body)); 
        transform.SetParent(null);     
    }
    IEnumerator DelayShoot(GameObject gun, GameObject body)
    {
        // In 20 steps, the first 10 push the gun 0.03 along x and turn the body -1 degree each,
        // and the last 10 undo this, for no net change.
        for (int i = 0; i < 20; i++)
        {
            yield return new WaitForSeconds(0.0001f);
            gun.transform.Translate(i < 10 ? 0.03f : -0.03f, 0, 0);
            body.transform.Rotate(0, 0, i<10 ? -1 :1 );
        }
        yield return new WaitForSeconds(0.1f);
        smoke.SetActive(false);
      

    }
    public void DestroyBullet( bool isColl)
    {
        shoot = false;
        transform.SetParent(parent);
        gameObject.SetActive(false);
        smokeBullet.SetActive(false);
        gameObject.SetActive(false);
        GameObject e = Instantiate(effct, transform.position , Quaternion.identity);
        Destroy(e,3);
        if(isColl == true){
        Controil.instance.OnDie();

        }
    }
    private void FixedUpdate()
    {
        if (shoot)
        {
            // The velocity is set again each physics step, so gravity and collisions cannot bend
            // the path.
            GetComponent<Rigidbody2D>().velocity = direction;
            if(target.x > transform.position.x){
                DestroyBullet(true);
            }
            
        }

    }
}
