/*
 * Spawns enemies at its child transforms. MakeEnamy re-invokes itself, and each time it picks an
 * unused spawn point, instantiates a normal or gun enemy there and records it in enamyOnSceen. A
 * used point leaves the list until OnRePlay rebuilds it. HaveEnamy and EnamyTaget let other
 * scripts aim at the first listed enemy.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerEnamy : MonoBehaviour
{
    public GameObject enamy;

    public GameObject enamyToMake;

    public static ManagerEnamy instance;

    public GameObject enamyMove;
    public GameObject enamyGun;
    public Transform enamyMovePosition;

    int spawnCount;
    public float timeDelay = 2;

    public int enamySceen = 4;
    public List<Transform> tranformEnamy = new List<Transform>();

    public List<GameObject> enamyOnSceen = new List<GameObject>();

    int enamyAdd = 1;

	void Start ()
    {
        Debug.Log("dfđfg");
        instance = this;
        GetSpawnPoints();
        // The first spawn waits 10 seconds; after that the delay shrinks as the score grows.
        Invoke("MakeEnamy", 10);
    }

    void GetSpawnPoints()
    {
        foreach (Transform ob in transform)
        {
            tranformEnamy.Add(ob);
        }
    }

    void MakeEnamy()
    {
        // This is float division. With timeDelay 2, a score of 10 gives 1.8 seconds, and from
        // score 25 up the delay is held at 1.5.
        float timeDelayCheck = timeDelay - Uimanager.instance.score / 50f;
        if(timeDelayCheck < 1.5f)
        {
            timeDelayCheck = 1.5f;
        }
        // Because of <=, a spawn still happens when the list holds exactly enamySceen objects.
        if (enamyOnSceen.Count <= enamySceen && Uimanager.instance.isPlay)
        {
            int point = Random.Range(0, tranformEnamy.Count);
            // Rerolls while the chosen point compares equal to null, as a destroyed Transform
            // does.
            while (tranformEnamy[point] == null)
            {
                point = Random.Range(0, tranformEnamy.Count);
            }

            if(Uimanager.instance.score > 20)
            {
                // A roll of 0 out of 0-4 picks the gun enemy, a one-in-five chance once the score
                // passes 20.
                enamyAdd = Random.Range(0, 5);
                if(enamyAdd == 0)
                {
                    enamyToMake = enamyGun;
                }
                else
                {
                    enamyToMake = enamy;
                }
                
            }
            else
            {
                enamyAdd = 1;
                enamyToMake = enamy;
            }


            GameObject ob = Instantiate(enamyToMake, tranformEnamy[point].position, Quaternion.identity);

            if(enamyAdd != 0)
            { 
                ob.GetComponent<EnamyShoot>().instantiatePositon = tranformEnamy[point];
            }
            else
            {
                ob.GetComponent<EnamyGun>().instantiatePositon = tranformEnamy[point];
            }
            // Removing the point keeps two enemies from sharing it.
            tranformEnamy.Remove(tranformEnamy[point]);
            enamyOnSceen.Add(ob);
            spawnCount++;
            // Every tenth regular spawn also adds an enamyMove enemy, which does not use the point
            // list.
            if(spawnCount % 10 == 0)
            {
                GameObject obj = Instantiate(enamyMove, enamyMovePosition.position, Quaternion.identity);
                obj.transform.eulerAngles = new Vector3(0, -20, 0);
                enamyOnSceen.Add(obj);
            }
        }
        Invoke("MakeEnamy", timeDelayCheck);
    }
    public bool HaveEnamy()
    {
        return enamyOnSceen.Count > 0;
    }

    public Transform EnamyTaget()
    {
        Transform target = null;
        // Needs a non-empty list. For a running enemy it aims at the first grandchild instead of
        // the root.
        if (enamyOnSceen[0].GetComponent<Enmayrun>())
        {
            target = enamyOnSceen[0].transform.GetChild(0).GetChild(0);
        }
        else
        {
            target = enamyOnSceen[0].transform;
        }
        return target;
    }
    public void OnRePlay()
    {
        tranformEnamy.Clear();
        enamyOnSceen.Clear();
        spawnCount = 0;
        GetSpawnPoints();
    }
}
