/*
 * Handles what an arrow's hit box does when its trigger touches something. The script sits on a
 * child of the arrow, and on most tagged hits it clears the parent's Arrow.inshot flag, freezes or
 * removes the parent's Rigidbody2D and reparents the arrow to the struck object so it sticks
 * there. Enemy hits also change the enemy's hit counters (hp or checkdie) and call its die
 * methods, and dieAll makes one hit count for more. Most branches schedule DestroiArchy to remove
 * the arrow three seconds later. LaunchPart flings a struck body part after a zero-second wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchyCollision : MonoBehaviour
{
    Rigidbody2D rb;
    /// <summary>
    /// The arrow object itself. This collider is its child, and each state change below goes to the
    /// parent's Rigidbody2D and Arrow components.
    /// </summary>
    GameObject parent;
    /// <summary>
    /// When true, one hit is enough: EnamyShoot targets get checkdie += 2 and OnDie, and Enmayrun
    /// targets get checkdie += 6.
    /// </summary>
    public bool dieAll;
    void Start()
    {
        // Start needs a parent to exist, because the trigger handler reads parent throughout.
        parent = transform.parent.gameObject;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
      
        // A b41 bullet counts only while both the arrow and the bullet are still moving. The
        // bullet is removed without killing the player, since DestroyBullet is called with false.
        if (coll.gameObject.CompareTag("b41") && parent.GetComponent<Rigidbody2D>() && parent.GetComponent<Rigidbody2D>().velocity != Vector2.zero
        && coll.GetComponent<Rigidbody2D>().velocity != Vector2.zero)
        {

            coll.gameObject.GetComponent<B41Bullet>().DestroyBullet(false);
            parent.gameObject.GetComponent<Arrow>().inshot = false;
            parent.GetComponent<Rigidbody2D>().gravityScale = 0;

            // From now on the arrow is a child of the bullet's transform and moves with it.
            parent.transform.SetParent(coll.transform);
            parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
           
            // Removing the body ends physics motion for good. The zero gravity and velocity set
            // before it hold the arrow still for the rest of this frame.
            Destroy(parent.GetComponent<Rigidbody2D>());
            // Disabling this box collider keeps later triggers from running these branches again.
            GetComponent<BoxCollider2D>().enabled = false;
            Invoke("DestroiArchy", 3f);
        }
        
        // enamygun hits apply whatever the speed, but only while the arrow still has its
        // Rigidbody2D.
        if (coll.gameObject.CompareTag("enamygun") && parent.GetComponent<Rigidbody2D>() )
        {
            if(coll.transform.root.GetComponent<EnamyGun>()){
                 
                // hp counts the hits the gun can still take. With hp 2, two hits bring it to 0 and
                // the third calls OnDie instead.
                if(coll.transform.root.GetComponent<EnamyGun>().hp > 0){
                    coll.transform.root.GetComponent<EnamyGun>().hp -= 1;
                }else{
                    coll.transform.root.GetComponent<EnamyGun>().OnDie();
                    // The struck part is thrown along the arrow's path at three times its speed,
                    // which needs a Rigidbody2D on that collider.
                    coll.GetComponent<Rigidbody2D>().velocity = parent.GetComponent<Rigidbody2D>().velocity*3;
                    
                    
                }
            }
            parent.gameObject.GetComponent<Arrow>().inshot = false;
            parent.GetComponent<Rigidbody2D>().gravityScale = 0;
            parent.transform.SetParent(coll.transform);
            parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
           
            Destroy(parent.GetComponent<Rigidbody2D>());
            GetComponent<BoxCollider2D>().enabled = false;
            Invoke("DestroiArchy", 3f);
        }
       
        
            // Body hits on an EnamyShoot enemy split on isArmor. Armoured enemies lose or keep
            // their armour, and unarmoured ones take checkdie damage.
            if (coll.gameObject.CompareTag("enamybody") && parent.GetComponent<Rigidbody2D>() && coll.transform.root
            && coll.transform.root.gameObject.GetComponent<EnamyShoot>()
            ) {
                if (coll.transform.root.gameObject.GetComponent<EnamyShoot>().isArmor == true) {
                    if (!transform.parent.gameObject.GetComponent<Rigidbody2D>()) {
                        rb = transform.parent.gameObject.GetComponent<Rigidbody2D>();
                    }
                    GameObject bodyMiss = null;
                    // bodyMiss is the struck part's child named armour. Without one there is no
                    // deflection, but checkdie still changes.
                    if (coll.transform.Find("armour")) {
                        bodyMiss = coll.transform.Find("armour").gameObject;
                    }
                    if (bodyMiss) {
                        // An armour piece that already has a Rigidbody2D, added by the else branch
                        // on an earlier hit, no longer protects the part, so the arrow sticks in
                        // it.
                        if (bodyMiss.GetComponent<Rigidbody2D>()) {
                            Destroy(GetComponent<BoxCollider2D>());
                            parent.gameObject.GetComponent<Arrow>().inshot = false;

                            parent.transform.SetParent(coll.transform);

                            Destroy(parent.GetComponent<Rigidbody2D>());
                        }
                        else {
                            // First hit on the armour: it gets a Rigidbody2D with a random spin
                            // and a random integer velocity from -8 to 7 per axis, so it flies
                            // off. The arrow regains gravity and bounces away the same way instead
                            // of sticking.
                            SoundManager.Instance.GetSoundMetal();

                            bodyMiss.AddComponent<Rigidbody2D>();
                            bodyMiss.GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(-1000, 1000));
                            bodyMiss.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-8, 8), UnityEngine.Random.Range(-8, 8));
                            Destroy(GetComponent<BoxCollider2D>());
                            parent.gameObject.GetComponent<Arrow>().inshot = false;
                            parent.GetComponent<Rigidbody2D>().gravityScale = 1;
                            parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                            parent.GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(-1000, 1000));
                            parent.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-8, 8), UnityEngine.Random.Range(-8, 8));
                        }


                    }


                    // Armour is cleared only when this increment lands checkdie on exactly 0. A
                    // negative starting value therefore sets how many armour hits are absorbed:
                    // from -2, it takes two.
                    coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie += 1;
                    if (coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie == 0) {
                        coll.transform.root.gameObject.GetComponent<EnamyShoot>().isArmor = false;

                    }

                    Invoke("DestroiArchy", 3f);
                }
                else {
                    // Unarmoured body: the arrow sticks in the part, and checkdie counts damage.
                    // The enemy dies at 2 and is destroyed at 4.
                    Destroy(GetComponent<BoxCollider2D>());
                    parent.gameObject.GetComponent<Arrow>().inshot = false;
                    parent.transform.SetParent(coll.transform);
                    if (coll.gameObject.name != "CH" && coll.transform.root.gameObject.GetComponent<EnamyShoot>() )
                    {
                        // Child 0 of this collider is switched on for hits on any part except CH.
                        transform.GetChild(0).gameObject.SetActive(true);
                    }
                    if (coll.transform.root.gameObject.GetComponent<EnamyShoot>())
                    {

                        // The hit sound plays only while the enemy is not yet dead.
                        if (coll.transform.root.gameObject.GetComponent<EnamyShoot>().isdie == false) {
                            SoundManager.Instance.GetSoundHit();
                        }

                        // With dieAll, checkdie goes from 0 to 2, so OnDie runs here and again in
                        // the checkdie == 2 test below.
                        if(dieAll == true){
                            coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie+=2;
                            coll.transform.root.gameObject.GetComponent<EnamyShoot>().OnDie();
                        }else{
                             coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie += 1;
                        }
                        
                        // From the second counted hit on, the struck part is flung off with the
                        // arrow's velocity. OnDie runs only on the exact step to 2, so later hits
                        // only launch parts.
                        if (coll.transform.root && coll.transform.root.gameObject.GetComponent<EnamyShoot>() && coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie >= 2)
                        {
                            StartCoroutine(LaunchPart(coll.gameObject, parent.GetComponent<Rigidbody2D>().velocity));
                            if(coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie == 2){
                                 coll.transform.root.gameObject.GetComponent<EnamyShoot>().OnDie();
                            }
                            
                        }
                        //Check The enmy died
                        if (coll.transform.root && coll.transform.root.gameObject && coll.transform.root.gameObject.GetComponent<EnamyShoot>() && coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie == 4)
                        {
                            // Four plain hits (0 → 1 → 2 → 3 → 4) reach this call.
                            coll.transform.root.gameObject.GetComponent<EnamyShoot>().OndesTroid();
                        }
                        // A hit on the part named H kills while checkdie is below 4, whatever the
                        // count.
                        if (coll.gameObject.name == "H" && coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie < 4 && coll.transform.root.gameObject.GetComponent<EnamyShoot>())
                        {
                            coll.transform.root.gameObject.GetComponent<EnamyShoot>().OnDie();
                            StartCoroutine(LaunchPart(coll.gameObject, parent.GetComponent<Rigidbody2D>().velocity));
                        }
                    }
                    else if (coll.gameObject.name != "CH")
                    {
                          // When the root has no EnamyShoot, any part except CH is launched.
                          StartCoroutine(LaunchPart(coll.gameObject, parent.GetComponent<Rigidbody2D>().velocity));
                    }
                    if(coll.gameObject.name == "CH"){
                        Debug.Log("CMMM");
                         // A part named CH is launched in every case of this branch.
                         StartCoroutine(LaunchPart(coll.gameObject, parent.GetComponent<Rigidbody2D>().velocity));
                    }
                   
                    // The Rigidbody2D is removed last because each LaunchPart call above reads its
                    // velocity now. The coroutine receives that value as an argument.
                    Destroy(parent.GetComponent<Rigidbody2D>());
                }

            }
        
      
        // A collider named CH stops the arrow whatever tag it carries.
        if (coll.gameObject.name == "CH")
        {
            if(parent.GetComponent<Rigidbody2D>()){
                parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
            
            parent.gameObject.GetComponent<Arrow>().inshot = false;
            // The velocity was set to zero just above, so LaunchPart receives a zero vector here.
            if(parent.GetComponent<Rigidbody2D>())
            StartCoroutine(LaunchPart(coll.gameObject, parent.GetComponent<Rigidbody2D>().velocity));
        }
        // Wall hits stop the arrow in place without reparenting it.
        if (coll.gameObject.CompareTag("tuong"))
        {
            SoundManager.Instance.GetSoundWall();
            parent.gameObject.GetComponent<Arrow>().inshot = false;
            if (parent.GetComponent<Rigidbody2D>())
            {
                 parent.GetComponent<Rigidbody2D>().gravityScale = 0;
               parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

                Destroy(parent.GetComponent<Rigidbody2D>());          
            }
             Invoke("DestroiArchy", 3f);
        }
        //Check Enamy run
        if (coll.gameObject.CompareTag("enamurun"))
        {
            SoundManager.Instance.GetSoundHit();
            parent.gameObject.GetComponent<Arrow>().inshot = false;
            GetComponent<BoxCollider2D>().enabled = false;
            // Damage applies only while the arrow still has its Rigidbody2D.
            if (parent.GetComponent<Rigidbody2D>())
            {
                parent.GetComponent<Rigidbody2D>().gravityScale = 0;
                Destroy(parent.GetComponent<Rigidbody2D>());
                // checkdie grows by 6 with dieAll, by 2 for a part named dead, and by 1 otherwise.
                // With hPmax 3, the enemy dies on the third plain hit, or on the second hit when
                // one of them is on dead.
                if(dieAll == true){
                    coll.gameObject.transform.root.gameObject.GetComponent<Enmayrun>().checkdie += 6;
                }else if(coll.gameObject.name == "dead"){
                    coll.gameObject.transform.root.gameObject.GetComponent<Enmayrun>().checkdie += 2;
                }else{
                    coll.gameObject.transform.root.gameObject.GetComponent<Enmayrun>().checkdie += 1;
                }
                
                if (coll.gameObject.transform.root.gameObject.GetComponent<Enmayrun>().checkdie >= 
                coll.gameObject.transform.root.gameObject.GetComponent<Enmayrun>().hPmax)
                {
                    coll.gameObject.transform.root.gameObject.GetComponent<Enmayrun>().Ondie();
                }
            }
            // Here this collider itself, not the arrow parent, is reparented to the struck part.
            transform.SetParent(coll.transform);
            transform.GetChild(0).gameObject.SetActive(true);
            Invoke("DestroiArchy", 3f);
        }
         // Pickup hits trigger the pickup's effect but leave inshot and the arrow's motion
         // unchanged.
         if(coll.gameObject.CompareTag("hp")){
             coll.gameObject.GetComponent<FlyflowSin>().OnEnablePaticcal();
            
            
        }
        if(coll.gameObject.CompareTag("dieall")){
            coll.gameObject.GetComponent<FlyflowSin>().OnDestroyOb();
        }
    }
    /// <summary>
    /// Destroying the parent removes this child too. Every caller reaches this method through
    /// Invoke by name, so a rename breaks those calls.
    /// </summary>
    void DestroiArchy()
    {
        Destroy(parent);
    }
    /// <summary>
    /// velocity arrives by value, so it keeps the arrow's speed at the hit even after the arrow's
    /// Rigidbody2D is gone.
    /// </summary>
    IEnumerator LaunchPart(GameObject ob, Vector2 velocity)
    {
        yield return new WaitForSeconds(0);
        if (ob && ob.GetComponent<Rigidbody2D>())
        {
            // The vertical speed is squared, so it always comes out zero or upward. velocity.y = -6
            // gives 36/3 = 12.
            ob.GetComponent<Rigidbody2D>().velocity = new Vector2(velocity.x , velocity.y*velocity.y/3);
        }
        else
        {
            // A part without a body gets a new Rigidbody2D with a small fixed push and normal
            // gravity. Its BoxCollider2D, which must exist, is disabled so the part falls without
            // colliding.
            ob.AddComponent<Rigidbody2D>();
            ob.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 1);
            ob.GetComponent<Rigidbody2D>().gravityScale = 1;
            ob.GetComponent<BoxCollider2D>().enabled = false;

        }
        
        

    }
}
