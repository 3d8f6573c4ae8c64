/*
 * Handles trigger contacts for a moving child of an object. Leaving an arfolow area reverses the
 * parent's TestMove speeds and direction and resets its timer. Entering an enemy or pickup
 * collider plays the kill sounds and animation through OnKill, then acts on the target. Kills show
 * the parent's second child (index 1) and hide it again half a second later through DelayActive.
 * Armoured EnamyShoot targets are not killed: they block the hit and count it in checkdie.
 */
using UnityEngine;

public class ArChildMove : MonoBehaviour
{
    Rigidbody2D rb;

    /// <summary>
    /// Cached in Start, and used for the velocity passed on in enamygun hits.
    /// </summary>
    GameObject parent;
    public Animator amin;
   
    // Start is called before the first frame update
    void Start()
    {
        parent = transform.parent.gameObject;

    }
    private void Update()
    {
       
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("arfolow"))
        {
            // Both speeds flip sign, so the parent heads back the way it came. DirectionChange and
            // the timer reset follow.
            transform.parent.GetComponent<TestMove>().speedMoveTo *= -1;
            transform.parent.GetComponent<TestMove>().speedMove *= -1;
            transform.parent.GetComponent<TestMove>().DirectionChange();
            transform.parent.GetComponent<TestMove>().timeCount = 0;
            SoundManager.Instance.GetSoundTick();
        }

    }
    /// <summary>
    /// Shared by every enter branch: the hit sound, the archer death sound and the kill trigger on
    /// amin.
    /// </summary>
    private void OnKill(){
        SoundManager.Instance.GetSoundHit();
          SoundManager.Instance.archerDeath.Play();
         amin.SetTrigger("kill");
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
       

        // This branch needs a Rigidbody2D on the parent, because three times its velocity is given
        // to the struck part.
        if (coll.gameObject.CompareTag("enamygun") && parent.GetComponent<Rigidbody2D>()
            && coll.transform.root.GetComponent<EnamyGun>()
            )
        {
            OnKill();
            transform.parent.GetChild(1).gameObject.SetActive(true);
            Invoke("DelayActive",0.5f);
            coll.transform.root.GetComponent<EnamyGun>().OnDie();
            coll.GetComponent<Rigidbody2D>().velocity = parent.GetComponent<Rigidbody2D>().velocity*3;
        }
        
        if (coll.gameObject.CompareTag("enamybody"))
        {
            // rb is refreshed here because the unarmoured branch gives the struck part twice the
            // parent's velocity.
            rb = transform.parent.gameObject.GetComponent<Rigidbody2D>();
           
            if (coll.transform.root.gameObject.GetComponent<EnamyShoot>())
            {
                OnKill();
                if (coll.transform.root.gameObject.GetComponent<EnamyShoot>().isArmor == true)
                {
                    GameObject bodyMiss = null;
                    if (coll.transform.Find("armour"))
                    {
                        bodyMiss = coll.transform.Find("armour").gameObject;
                    }
                    if (bodyMiss)
                    {
                            SoundManager.Instance.GetSoundMetal();
                            
                            // The armour blocks the hit through OnBloockArmor, and the enemy is
                            // not killed.
                            coll.transform.root.gameObject.GetComponent<EnamyShoot>().OnBloockArmor();


                    }

                    // Same rule as in AchyCollision: isArmor turns off only when this count
                    // reaches exactly 0.
                    coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie += 1;
                    if (coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie == 0)
                    {
                        coll.transform.root.gameObject.GetComponent<EnamyShoot>().isArmor = false;
                    }

                }
                else
                {
                    if(coll.gameObject.GetComponent<Rigidbody2D>()){
                        // This reads rb, so the parent needs a Rigidbody2D here.
                        coll.gameObject.GetComponent<Rigidbody2D>().velocity = rb.velocity *2;
                    }
                    coll.transform.root.gameObject.GetComponent<EnamyShoot>().OnDie();
                    transform.parent.GetChild(1).gameObject.SetActive(true);
                    Invoke("DelayActive", 0.5f);
                }

            }
        }
       
        if (coll.gameObject.CompareTag("enamurun"))
        {
            OnKill();
            transform.parent.GetChild(1).gameObject.SetActive(true);
                    Invoke("DelayActive", 0.5f);
            coll.gameObject.transform.root.gameObject.GetComponent<Enmayrun>().Ondie();
        }
      
        if (coll.gameObject.CompareTag("hp"))
        {
            OnKill();
            coll.gameObject.GetComponent<FlyflowSin>().OnEnablePaticcal();
           
        }
        if (coll.gameObject.CompareTag("dieall"))
        {
            OnKill();
            coll.gameObject.GetComponent<FlyflowSin>().OnDestroyOb();
        }
    }
    /// <summary>
    /// Hides the parent's child 1 that the kill branches showed. Each of those branches schedules
    /// this call 0.5 s later.
    /// </summary>
    void DelayActive(){
             transform.parent.GetChild(1).gameObject.SetActive(false);
    }


    
}
