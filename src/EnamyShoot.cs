/*
 * An enemy archer that rolls for armor and an item on spawn, aims and fires on a repeating timer,
 * and breaks apart in stages after it dies. Start decides isArmor from Uimanager.instance.score,
 * shuffles armorList, records the held archy's local pose and schedules the first EnbleShot.
 * EnbleShot sets an aim angle and draw speed from BallLauncher and sets GetShot for 1 s, while
 * Update rotates parent and pulls back. Shot fires 2 s later and calls GetArchy, which mounts a
 * fresh archy and schedules EnbleShot again. Each step checks isdie, so the cycle stops once OnDie
 * has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnamyShoot : MonoBehaviour
{
    public GameObject archy;
    public GameObject preab;
    public GameObject parent;
    public GameObject groud;
    Vector2 positionLookAt;
    Vector2 backTarget;
    public bool GetShot;
    public Transform tagetkeocung;
    public GameObject cung;
    public Transform instantiatePositon;
    float drawSpeed;
    Vector3 positionlast;
    Vector3 rotationlast;
    public bool haveitem;
    public List<GameObject> listachy = new List<GameObject>();
    public List<GameObject> AllBody = new List<GameObject>();
    public bool isArmor;
    public GameObject showarchy;
    float force = 50;
    float forcePosition = 1;
    public List<GameObject> hpEffct = new List<GameObject>();
    public bool isdie;
    bool addScore = true;
    /// <summary>
    /// Set to -4 when armored and 0 otherwise; OndesTroid shows hpEffct only when it is above 3.
    /// </summary>
    public int checkdie;
    public List<GameObject> armorList = new List<GameObject>();
    /// <summary>
    /// Index of the next piece OnBloockArmor knocks off; it goes back to 0 after the last piece.
    /// </summary>
    int armorIndex;
    /// <summary>
    /// Counts OndesTroid calls and picks which teardown stage runs.
    /// </summary>
    int destroyStage;
    int index;

    /// <summary>
    /// Holds parent's z rotation in degrees, which Update moves toward maxStrength at recoveryRate
    /// degrees per second.
    /// </summary>
    public float currStrength;
    public float maxStrength;
    public float recoveryRate;
    void Start()
    {

      // Integer Random.Range excludes its max, so the rolls run 0..14, 5..14 or 7..14. Only 13 or
      // 14 gives armor, and only above score 30: 2 in 15 below score 60, 2 in 10 below 90, and 2
      // in 8 after that.
      int armorRoll= 0;
        if (Uimanager.instance.score < 60)
        {
            armorRoll = Random.Range(0, 15);
        }
        else if (Uimanager.instance.score < 90)
        {
            armorRoll = Random.Range(5, 15);
        }
        else
        {
            armorRoll = Random.Range(7, 15);
        }

        if (Uimanager.instance.score > 30)
        {
            isArmor = armorRoll > 12;
        }
        else
        {
            isArmor = false;
        }
        checkdie = isArmor ? -4 : 0;


        // Every piece is shown or hidden before the shuffle, so the shuffle only changes the order
        // in which OnBloockArmor removes them.
        for (int i = 0; i < armorList.Count; i++)
        {
            armorList[i].SetActive(isArmor);
        }

        ShuffleArmorList();
        // The float overload gives a first shot delay of 1 to 2 seconds.
        Invoke("EnbleShot", Random.Range(1, 2.0f));
        // Recorded now so that GetArchy can mount each new archy at the same local position.
        positionlast = archy.transform.localPosition;
        rotationlast = archy.transform.localEulerAngles;
        Invoke("ShowArchy", .1f);
        // A 1 in 40 chance to carry the item; the enabled Animator shows it, and OnDie turns it
        // off again.
        int itemRoll = Random.Range(0, 40);
        if (itemRoll == 1)
        {
            haveitem = true;
            GetComponent<Animator>().enabled = true;
        }
    }
    void ShowArchy()
    {
        showarchy.GetComponent<Canhcung>().enabled = true;
    }
    void ShuffleArmorList()
    {
        int first = 0;
        int second = 0;
        for (int i = 0; i < 20; i++)
        {
            // 20 random swaps. The loop never ends if the list has fewer than 2 entries, because
            // second can never differ from first.
            first = Random.Range(0, armorList.Count);
            second = Random.Range(0, armorList.Count);
            while (second == first)
            {
                second = Random.Range(0, armorList.Count);
            }

            GameObject value = armorList[first];
            armorList[first] = armorList[second];
            armorList[second] = value;
        }



    }
    /// <summary>
    /// Gives the current piece a Rigidbody2D, a spin of -1000..999 and an integer velocity of -8..7
    /// on each axis, then advances armorIndex.
    /// </summary>
    public void OnBloockArmor()
    {

        armorList[armorIndex].AddComponent<Rigidbody2D>();
        armorList[armorIndex].GetComponent<Rigidbody2D>().AddTorque(Random.Range(-1000, 1000));
        armorList[armorIndex].GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-8, 8), Random.Range(-8, 8));

        armorIndex++;
        if (armorIndex == armorList.Count)
        {
            armorIndex = 0;
        }
    }
    /// <summary>
    /// addScore makes this run once: it adds score and 4 coins, and drops the item if carried. Body
    /// parts go limp but are parented to this object, so stage 3's Destroy removes them with it.
    /// </summary>
    public void OnDie()
    {
        if (addScore)
        {
            if (haveitem)
            {
                Manageritem.instance.ShowItemKillAll(transform.position);
                haveitem = false;
                GetComponent<Animator>().enabled = false;
                transform.Find("Canvas").gameObject.SetActive(false);
            }
            addScore = false;
            Uimanager.instance.UpdateScore();
            Manageritem.instance.AddCoin(4);
            for (int i = 0; i < AllBody.Count; i++)
            {
                if (AllBody[i])
                {
                    if (AllBody[i].GetComponent<HingeJoint2D>())
                    {
                        AllBody[i].GetComponent<HingeJoint2D>().enabled = true;
                    }
                    if (AllBody[i].GetComponent<Rigidbody2D>())
                    {
                        AllBody[i].GetComponent<Rigidbody2D>().isKinematic = false;
                    }
                    AllBody[i].transform.SetParent(transform);
                }


            }


            if (archy)
            {
                archy.transform.SetParent(null);
            }
            if (cung)
            {
                cung.AddComponent<Rigidbody2D>();
                cung.GetComponent<EdgeCollider2D>().enabled = true;
                // The vertical push is at least 10, so cung is always thrown upward.
                cung.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(Random.Range(-force, force), Random.Range(10, force)),
             new Vector2(Random.Range(-forcePosition, forcePosition), Random.Range(-forcePosition, forcePosition)));
            }

            if (archy)
            {
                if (!archy.GetComponent<Rigidbody2D>())
                {
                    archy.AddComponent<Rigidbody2D>();
                }
                archy.AddComponent<BallLauncher>().enabled = false;
                archy.GetComponent<Rigidbody2D>().gravityScale = 1;
                archy.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(Random.Range(-force, force), Random.Range(-force, force)),
             new Vector2(Random.Range(-forcePosition, forcePosition), Random.Range(-forcePosition, forcePosition)));
            }
            isdie = true;
            Invoke("OndesTroid", 2f);
            // The spawn point goes back to ManagerEnamy and this enemy leaves the on-screen list
            // right away, while the body is still falling.
            ManagerEnamy.instance.tranformEnamy.Add(instantiatePositon);
            ManagerEnamy.instance.enamyOnSceen.Remove(this.gameObject);
            Invoke("DesTroiGroud", .3f);
        }

    }
    /// <summary>
    /// Three stages, each 2 s apart: go limp and flag bow and arrow, fade colliders, then destroy
    /// the root and the detached arrow.
    /// </summary>
    public void OndesTroid()
    {

        // Stage 1 disables the hinges so the parts separate, and adds cung and archy to AllBody so
        // stage 2 treats them too.
        destroyStage++;
        if (destroyStage == 1)
        {

            for (int i = 0; i < AllBody.Count; i++)
            {
                if (AllBody[i].GetComponent<HingeJoint2D>())
                {
                    AllBody[i].GetComponent<HingeJoint2D>().enabled = false;
                }
            }
            // Armored enemies start at -4, so this needs checkdie raised by more than 7 from that
            // start.
            if (checkdie > 3)
            {
                for (int i = 0; i < hpEffct.Count; i++)
                {
                    hpEffct[i].gameObject.SetActive(true);
                }
            }
            AllBody.Add(cung);
            if (archy)
            {
                AllBody.Add(archy);
                // archy is unparented here, which is why stage 3 destroys it explicitly.
                archy.transform.SetParent(null);
            }


            Invoke("OndesTroid", 2f);


        }

        if (destroyStage == 2)
        {
            for (int i = 0; i < AllBody.Count; i++)
            {
                if (AllBody[i])
                {
                    if (AllBody[i].GetComponent<Collider2D>())
                    {
                        // Each part with a collider waits 0..3 whole seconds (integer range). A
                        // part can outlive the 2 s before stage 3 only if the root's destruction
                        // does not take it along.
                        StartCoroutine(DelayDestroid(AllBody[i], Random.Range(0, 4)));

                    }

                }
            }
            Invoke("OndesTroid", 2f);
        }
        if (destroyStage == 3)
        {
            Destroy(archy);
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Frees groud to fall, tilted by -10..9 degrees.
    /// </summary>
    void DesTroiGroud()
    {
        groud.AddComponent<Rigidbody2D>();
        groud.transform.Rotate(0, 0, Random.Range(-10, 10));
    }
    /// <summary>
    /// Making the collider a trigger lets the part drop through other colliders, and it is
    /// destroyed 1 s later.
    /// </summary>
    IEnumerator DelayDestroid(GameObject part, float time)
    {
        yield return new  WaitForSeconds(time);
        part.GetComponent<Collider2D>().isTrigger = true;
        yield return new WaitForSeconds(1f);
        Destroy(part);
    }
    void RandumPosition()
    {
        if (!GetShot)
        {
            // x is an integer 6..15 and y a float 2.5..7, and z is kept; nothing moves while
            // GetShot is true.
            transform.position = new Vector3(Random.Range(6, 16), Random.Range(2.5f, 7f), transform.position.z);
        }
    }
    void GetArchy()
    {
        if (!isdie)
        {
            // The new archy starts without gravity or velocity and with BallLauncher disabled, so
            // it waits at positionlast until EnbleShot enables it.
            GameObject backob = Instantiate(preab);
            backob.GetComponent<Rigidbody2D>().gravityScale = 0;
            backob.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            backob.transform.SetParent(parent.transform);
            backob.transform.localPosition = positionlast;
            backob.transform.localEulerAngles = new Vector3(0, -90, 0);
            backob.GetComponent<BallLauncher>().enabled = false;
            backob.GetComponent<BallLauncher>().inshow = false;
            backob.SetActive(true);
            archy = backob;
            Invoke("EnbleShot", 1);
        }
    }


    void EnbleShot()
    {
        if (!isdie)
        {

            GetShot = true;
            StartCoroutine(Delay());

            archy.SetActive(true);
            archy.transform.localEulerAngles = new Vector3(0, -90, 0);
            archy.GetComponent<BallLauncher>().enabled = true;
            archy.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            positionLookAt = archy.GetComponent<BallLauncher>().GetPosition();
            // Target rotation for Update. An aim point straight left of parent gives 180-180 = 0,
            // and one straight above gives 90-180 = -90.
            maxStrength = AngleBetweenVector2(parent.transform.position, positionLookAt) - 180;
            // Per-shot draw speed; Update pulls back drawSpeed/50 units per second.
            drawSpeed = archy.GetComponent<BallLauncher>().GetData();
            Invoke("Shot", 2);
        }
    }
    void Shot()
    {
        if (!isdie)
        {
            SoundManager.Instance.GetSoundArchiShoot();
            archy.GetComponent<BallLauncher>().enabled = true;
            archy.GetComponent<BallLauncher>().Launch();
            // Puts tagetkeocung back at its fixed rest position, undoing the pull-back from
            // Update.
            tagetkeocung.transform.localPosition = new Vector3(0.235f,0.026f,0);
            // A zero-delay Invoke defers GetArchy instead of calling it inline.
            Invoke("GetArchy", 0);
        }
    }
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(1f);
        GetShot = false;
    }

    void Update()
    {
        if (GetShot)
        {
            // The draw distance scales with drawSpeed/50 per second of aiming, so stronger
            // launches pull back further.
            currStrength = Mathf.MoveTowards(currStrength, maxStrength, recoveryRate * Time.deltaTime);
            // With recoveryRate 90 and maxStrength -90 from 0, the rotation arrives in 1 s, which
            // is the length of the GetShot window.
            parent.transform.localEulerAngles = new Vector3(0, 0, currStrength);

            tagetkeocung.transform.Translate(drawSpeed / 50 * Time.deltaTime, 0, 0);
            if (archy)
            {
                archy.transform.Translate(0, 0, -(drawSpeed / 50) * Time.deltaTime);
            }
        }

    }
    /// <summary>
    /// Unsigned angle from the right axis, negated when vec2 lies below vec1; the result is in
    /// -180..180.
    /// </summary>
    float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
    {
        Vector2 difference = vec2 - vec1;
        float sign = (vec2.y < vec1.y) ? -1.0f : 1.0f;
        return Vector2.Angle(Vector2.right, difference) * sign;
    }
}
