/*
 * Drives one running enemy. Each frame it copies the pose of four animated target transforms onto
 * matching box transforms, and it attacks once its body box's x is no more than 2.1 units right of
 * the player x recorded in Start. Ondie scores the kill and drops the axe with a Rigidbody2D. Two
 * seconds later OnDestroi pays 6 coins, takes the enemy off ManagerEnamy's list and destroys it
 * two seconds after that.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enmayrun : MonoBehaviour
{
    public Transform tagetBody;

    public Transform boxBody;

    public Transform tagetHead;

    public Transform boxhead;

    public Transform tagetLength;

    public Transform boxlength;

    public Transform tagetax;

    public Transform boxax;

    public int hPmax ;

    public Animator amin;

    public GameObject ax;

    public int checkdie;

    bool isdie;

    float targetX;
    float time;

    float force = 100;
    float forcePosition = 1;
    void Start()
    {
        checkdie = 0;
        targetX = Controil.instance.transform.position.x;
        // score / 100 is integer division, so the speed is 1 below 100 points, 2 from 100 to 199,
        // and held at 3 from then on.
        amin.speed = 1 + Uimanager.instance.score / 100;
        if(amin.speed > 3)
        {
            amin.speed = 3;
        }
    }
    public void Ondie()
    {
        // isdie makes repeated calls score and schedule removal only once.
        if (!isdie)
        {
            isdie = true;
            Uimanager.instance.UpdateScore();
            amin.SetBool("die", true);
            if (!ax.GetComponent<Rigidbody2D>())
            {
                ax.AddComponent<Rigidbody2D>();
            }
            ax.transform.SetParent(null);
            Invoke("OnDestroi", 2f);
        }
    }
    void OnDestroi()
    {
        Manageritem.instance.AddCoin(6);
        // Leaving enamyOnSceen frees a spawn slot and stops TestMove from aiming at this enemy.
        ManagerEnamy.instance.enamyOnSceen.Remove(gameObject);
        gameObject.AddComponent<Rigidbody>();
        Destroy(gameObject, 2f);
    }
    bool canAttack = true;
    // Update is called once per frame
    void Update()
    {
        boxBody.transform.position = tagetBody.transform.position;
        boxBody.transform.eulerAngles = new Vector3(0, 0, tagetBody.transform.eulerAngles.z);
        boxhead.transform.position = tagetHead.transform.position;
        boxlength.transform.position = tagetLength.transform.position;
        boxlength.transform.eulerAngles = new Vector3(0, 0, tagetLength.transform.eulerAngles.z);
        boxax.transform.position = tagetax.transform.position;
        boxax.transform.eulerAngles = new Vector3(0, 0, tagetax.transform.eulerAngles.z - 40);
        if (boxBody.transform.position.x <= targetX + 2.1f)
        {
            if (canAttack)
            {
                amin.SetTrigger("acttack");
                // time grows only on in-range frames, so the attack trigger repeats until about 4
                // seconds of such frames have passed; the enemy then turns 180 degrees and plays
                // "back" from then on.
                time += Time.deltaTime;
                if (time >= 4f)
                {
                    canAttack = false;
                    amin.SetBool("back", true);
                    amin.gameObject.transform.localEulerAngles = new Vector3(0, 180, 0);
                }
            }
        }
    }
}
