/*
 * A reward roulette. Start gathers post's children as slots, fills each with a random reward
 * through RandumGift and flings scrollRect sideways. GetRandumGift sets a flag, and the next
 * Update resets the scales and content position, rerolls the rewards and spins left again. Once
 * the scroll has almost stopped, OnRandum picks the slot nearest postTaget, enlarges it, parses
 * its amount and label text and credits the reward. ActiveItemImage writes the texts that OnRandum
 * parses, so the two must keep the same layout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Gift : MonoBehaviour
{
    public ScrollRect scrollRect;
    public List<GameObject> listGift = new List<GameObject>();
    public bool randum;
    public Transform post;
    public float speed;
    Vector3 postMin;
    Vector3 postMax;
    public GameObject postTaget;
    /// <summary>
    /// Start position of post; Update restores it before every spin.
    /// </summary>
    public Vector3 postData;
    public GameObject panelGift;
    public static Gift instance;
    /// <summary>
    /// The last chosen slot, which Update uses to undo its highlight before the next spin.
    /// </summary>
    GameObject giftMin;
    void Start()
    {
        instance = this;
        postData = post.position;
        foreach (Transform ob in post)
        {
            listGift.Add(ob.gameObject);
        }
        scrollRect.velocity = new Vector2(5000, 0);
        RandumGift();
    }
    public void OnOpen(bool isOpen)
    {
        if (isOpen)
        {
            panelGift.SetActive(true);
            // These steps rely on the child order of panelGift; OnRandum later switches the same
            // children the other way.
            panelGift.transform.GetChild(2).gameObject.SetActive(true);
            panelGift.transform.GetChild(3).gameObject.SetActive(false);
            panelGift.transform.GetChild(4).gameObject.SetActive(false);
            panelGift.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            panelGift.SetActive(false);
            Uimanager.instance.StartCoroutine(Uimanager.instance.OnLosts());
        }
    }
    public void ShowVideoADS()
    {
        AdmodADS.instance.ShowVideo();
    }
    public void CloseGift()
    {
        panelGift.SetActive(false);
        Uimanager.instance.StartCoroutine(Uimanager.instance.OnLosts());
    }
    public void GetRandumGift()
    {
        randum = true;

    }
    public void OnRandum()
    {
        // Does nothing until the scroll speed drops below 3, so an earlier call leaves the spin
        // running.
        if (Mathf.Abs(scrollRect.velocity.x) < 3)
        {
            // Nearest slot by world distance; a tie keeps the earlier slot because the test is
            // strictly less than.
            float mindistance = Vector2.Distance(postTaget.transform.position, listGift[0].gameObject.transform.position);
            giftMin = listGift[0];
            for (int i = 0; i < listGift.Count; i++)
            {
                if (Vector2.Distance(postTaget.transform.position, listGift[i].gameObject.transform.position) < mindistance)
                {
                    mindistance = Vector2.Distance(postTaget.transform.position, listGift[i].gameObject.transform.position);
                    giftMin = listGift[i];

                }
            }

            // Every slot shrinks by 0.3 and the winner then grows by 0.6. From scale 1, the others
            // end at 0.7 and the winner at 1.3. Update resets them all to 1.
            for (int i = 0; i < listGift.Count; i++)
            {
                listGift[i].transform.localScale = listGift[i].transform.localScale - new Vector3(.3f, .3f, .3f);
            }

            giftMin.transform.localScale = giftMin.transform.localScale + new Vector3(.6f, .6f, .6f);
            giftMin.GetComponent<Animator>().enabled = true;
            string value = giftMin.transform.GetChild(0).GetChild(1).GetComponent<Text>().text;
            // Drops the "X " prefix written by ActiveItemImage, so "X 200" parses as 200.
            value = value.Substring(2);
            Debug.Log(value);
            // The switch keys on the label text set in ActiveItemImage; both places must change
            // together.
            switch (giftMin.transform.GetChild(0).GetChild(2).gameObject.GetComponent<Text>().text)
            {
                case "Coins":
                    // Coin rewards go to the round's coins.
                    Manageritem.instance.AddCoin(int.Parse(value));
                    break;
                case "Armor":
                    // PlayerPrefs.GetInt returns 0 for a missing key, so a first Armor reward of 2
                    // stores 2.
                    PlayerPrefs.SetInt("ARMOR", PlayerPrefs.GetInt("ARMOR") + int.Parse(value));
                    break;
                case "Rain":
                    PlayerPrefs.SetInt("RAIN", PlayerPrefs.GetInt("RAIN") + int.Parse(value));
                    break;
                case "Death":
                    PlayerPrefs.SetInt("DEATHBOW", PlayerPrefs.GetInt("DEATHBOW") + int.Parse(value));
                    break;

            }
            
            panelGift.transform.GetChild(3).gameObject.SetActive(true);
            panelGift.transform.GetChild(4).gameObject.SetActive(true);
            panelGift.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(false);
            // Stops the content on the chosen slot, then refreshes Manageritem's stored data and
            // displayed values.
            scrollRect.velocity = Vector2.zero;
            Manageritem.instance.UdateDate();
            Manageritem.instance.UpDateValue();
        }
    }

    /// <summary>
    /// Random.Range(0,7) gives seven equally likely cases. Coins come up 4 times in 7 and Armor,
    /// Rain and Death once each. Case 0 gives 200 or 300 eight times in ten and 200..1000
    /// otherwise, while cases 4–6 give 10..100 in steps of 10. Death always gives 1, since
    /// Random.Range(1,2) can only be 1.
    /// </summary>
    void RandumGift()
    {
        for (int i = 0; i < listGift.Count; i++)
        {
            switch (Random.Range(0, 7))
            {

                case 0:
                  int ranPromotion=  Random.Range(0, 10);
                    if (ranPromotion >= 2)
                    {
                        ActiveItemImage(listGift[i], 0, Random.Range(2, 4) * 100);
                    }
                    else
                    {
                        ActiveItemImage(listGift[i], 0, Random.Range(2, 11) * 100);
                    }

                    break;
                case 1:
                    ActiveItemImage(listGift[i], 1, Random.Range(1, 3));
                    break;
                case 2:
                    ActiveItemImage(listGift[i], 2, Random.Range(1, 3));
                    break;
                case 3:
                    ActiveItemImage(listGift[i], 3, Random.Range(1, 2));
                    break;
                case 4:
                case 5:
                case 6:
                    ActiveItemImage(listGift[i], 0, Random.Range(1, 11) * 10);
                    break;
            }
        }

    }
    /// <summary>
    /// index picks which of the four icons under the slot is active and the label written. The
    /// amount is written as "X n".
    /// </summary>
    void ActiveItemImage(GameObject ob, int index, int value)
    {
        ob.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "X " + value.ToString();
        for (int i = 0; i < 4; i++)
        {
            ob.transform.GetChild(0).GetChild(0).GetChild(i).gameObject.SetActive(i == index);
        }
        switch (index)
        {
            case 0:
                ob.transform.GetChild(0).GetChild(2).gameObject.GetComponent<Text>().text = "Coins";
                break;
            case 1:
                ob.transform.GetChild(0).GetChild(2).gameObject.GetComponent<Text>().text = "Armor";
                break;
            case 2:
                ob.transform.GetChild(0).GetChild(2).gameObject.GetComponent<Text>().text = "Rain";
                break;
            case 3:
                ob.transform.GetChild(0).GetChild(2).gameObject.GetComponent<Text>().text = "Death";
                break;
        }
    }
    void Update()
    {
        if (randum)
        {
            // Putting post back first makes every spin start from the same offset.
            post.position = postData;
            for (int i = 0; i < listGift.Count; i++)
            {
                listGift[i].transform.localScale = new Vector3(1, 1, 1);
            }

            if (giftMin)
            {
                // Undoes the previous winner's highlight; its scale has already been reset above.
                giftMin.transform.GetChild(2).gameObject.SetActive(false);
                giftMin.GetComponent<Animator>().enabled = false;
            }



            RandumGift();

            // Both bounds are negative, so the new spin always moves the content left.
            scrollRect.velocity = new Vector2(Random.Range(-1400, -1800), 0);
            randum = false;
        }

    }
}
