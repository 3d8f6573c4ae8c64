/*
 * Plays the kill-all sound, then flies from its parent item toward the Manageritem icon that
 * matches the item's StyleItem, at 20 units per second. On arrival it raises that item's count,
 * starts DelayGetItem for it and destroys itself.
 */
using UnityEngine;

public class Paticcalldieall : MonoBehaviour
{
    Transform target;

    int itemType = -1;
	// Use this for initialization
	void Start ()
    {
        SoundManager.Instance.killAll.Play();
        // If the target is not reached within 3 seconds (about 60 units of travel), the object is
        // destroyed and nothing is granted.
        Destroy(gameObject, 3f);
        // The parent must be read here, before SetParent(null) below cuts the link.
        itemType = transform.parent.GetComponent<FlyflowSin>().StyleItem;
        switch (itemType)
        {
            case 2:
                target = Manageritem.instance.rainArcher.transform;
                break;
            case 1:
                target = Manageritem.instance.folowArcher.transform;
                break;
            case 0:
                target = Manageritem.instance.armorArcher.transform;
                break;
        }

        transform.SetParent(null);
    }
	
	// Update is called once per frame
	void Update ()
    {
        Debug.Log(itemType);
        // A StyleItem outside 0-2 leaves itemType at -1, so the object only waits out its 3
        // seconds.
        if(itemType != -1)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.position, 20 * Time.deltaTime);
            // MoveTowards lands exactly on the target once it is within one step, so this
            // comparison becomes true.
            if(transform.position == target.position)
            {
                switch (itemType)
                {
                    case 2:
                        Manageritem.instance.rainArcherCount++;
                        Manageritem.instance.StartCoroutine(Manageritem.instance.DelayGetItem(Manageritem.instance.rainArcher));
                        break;
                    case 1:
                        Manageritem.instance.folowArcherCount++;
                        Manageritem.instance.StartCoroutine(Manageritem.instance.DelayGetItem(Manageritem.instance.folowArcher));
                        break;
                    case 0:
                        Manageritem.instance.armorArcherCount++;
                        Manageritem.instance.StartCoroutine(Manageritem.instance.DelayGetItem(Manageritem.instance.armorArcher));
                        break;
                }
                
                Destroy(gameObject);
            }    
        }
        
    }
}
