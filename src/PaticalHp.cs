/*
 * A health pickup that plays the HP sound, drifts randomly and homes on the player's position as
 * it was at Start. On arrival it adds 50 to Controil.checkDie, capped at 100, animates the UI
 * slider, and destroys itself 2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PaticalHp : MonoBehaviour
{
    Vector2 target;
    public float speed;
    bool move;
    void Start()
    {
        SoundManager.Instance.HP.Play();
        // The target is captured once, so later player movement is not followed.
        target = Controil.instance.gameObject.transform.position;
        StartCoroutine(Drift());
        move = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (move)
        {
            transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
            // Exact equality works because MoveTowards returns the target itself once it is within
            // one step.
            if (transform.position.y == target.y)
            {
                if (transform.position.x == target.x)
                {
                    Stop();
                }
            }
        }
    }
    void Stop()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        Destroy(GetComponent<ParticleSystem>());
        move = false;
        // For example, 80 + 50 = 130, which is capped to 100.
        Controil.instance.checkDie += 50;
        if(Controil.instance.checkDie > 100)
        {
            Controil.instance.checkDie = 100;
        }
        Uimanager.instance.StartCoroutine(Uimanager.instance.ChanGevalueSlide(50));
        Destroy(gameObject,2);
    }
    /// <summary>
    /// Each of up to 100 steps shifts by up to ±0.5/3 ≈ 0.167 per axis while Update pulls toward
    /// the target. The loop stops once arrival clears move.
    /// </summary>
    IEnumerator Drift()
    {
        float stepX = UnityEngine.Random.Range(-0.5f, 0.5f);
        float stepY = UnityEngine.Random.Range(-0.5f, 0.5f);
        for (int a = 0; a < 100; a++)
        {
            yield return new WaitForSeconds(0.005f);
            transform.Translate(stepX / 3, stepY / 3, 0);
            if (!move) break;
        }
    }
}
