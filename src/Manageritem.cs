/*
 * A singleton MonoBehaviour that runs the in-game item buttons (rain of arrows, armor, follow
 * arrow), a pool of bow objects and the coin shop. Item counts and upgrade levels persist in
 * PlayerPrefs: UdateDate loads the counts into fields, UpDateValue paints them onto the buttons,
 * and UsedItem spends one item and starts DelayClock, which drains a radial cooldown fill before
 * re-enabling the button. Shop buttons are named after their PlayerPrefs keys. UpDateValueOnShop
 * writes their labels, and BuyItem and UpdateItem parse the price back out of those labels and
 * then increment the key named by the GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class Manageritem : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not in Awake.
    /// </summary>
    public static Manageritem instance;
    public GameObject Hp;
    public GameObject killall;
    public GameObject archy;
    public Transform p1;
    public Transform p2;
    public GameObject achybow;

    /// <summary>
    /// In-memory copies of the RAIN, ARMOR and DEATHBOW PlayerPrefs counts, written back whenever
    /// an item is used.
    /// </summary>
    public int rainArcherCount;
    public int armorArcherCount;
    public int folowArcherCount;

    public GameObject rainArcher;
    public GameObject armorArcher;
    public GameObject folowArcher;
    public GameObject arowDeath;

    public Text coinText;
    public int coin;

    /// <summary>
    /// True while no cooldown is running for that item. LoadItem only changes button overlays when
    /// all three are true.
    /// </summary>
    private bool onDelayRain = true;
    private bool onDelayFolow = true;
    private bool onDelayArmor = true;


    /// <summary>
    /// Next slot to hand out from archylist.
    /// </summary>
    private int index;

    public Text coinOnShop;
    public GameObject panelShop;
    public GameObject panelShopInfo;
    /// <summary>
    /// Which purchase offer ShowInfoShop last opened (0 to 3). OnPuchaseCallBack reads it to choose
    /// its message.
    /// </summary>
    public int indexInapp;

    public List<GameObject> archylist = new List<GameObject>();
    public List<GameObject> buyBtn = new List<GameObject>();
    public List<GameObject> updateBtn = new List<GameObject>();

    private void Awake()
    {
        // First run only: zero coins, one of each item and upgrade level 0 for each.
        if (!PlayerPrefs.HasKey("COIN")){
            PlayerPrefs.SetInt("COIN", 0);
            PlayerPrefs.SetInt("RAIN", 1);
            PlayerPrefs.SetInt("DEATHBOW", 1);
            PlayerPrefs.SetInt("ARMOR", 1);
            PlayerPrefs.SetInt("RAINUD", 0);
            PlayerPrefs.SetInt("DEATHBOWUD",0);
            PlayerPrefs.SetInt("ARMORUD",0);
            PlayerPrefs.Save();
        }
        Debug.Log(PlayerPrefs.GetInt("RAIN"));
    }
    /// <summary>
    /// Only the in-memory coin field changes, not the COIN PlayerPrefs key. Callers pass 0 just to
    /// refresh the label.
    /// </summary>
    public void AddCoin(int score)
    {
        coin += score;
        coinText.text = coin.ToString();
    }
    public void UdateDate()
    {
        rainArcherCount = PlayerPrefs.GetInt("RAIN");
        folowArcherCount = PlayerPrefs.GetInt("DEATHBOW");
        armorArcherCount = PlayerPrefs.GetInt("ARMOR");
    }
    void Start()
    {
        // Counts must be loaded before UpDateValue paints them onto the buttons.
        UdateDate();
        instance = this;
        index = 0;
        UpDateValue();
        UpDateValueOnShop();
        AddCoin(0);
        MakeArchy();
    }
    /// <summary>
    /// Saves the current count for the pressed button's item without changing it, shows its
    /// overlay, then pulses its scale.
    /// </summary>
    public System.Collections.IEnumerator DelayGetItem(GameObject item)
    {

        switch (item.name)
        {
            case "ButtonArour":
                PlayerPrefs.SetInt("ARMOR", armorArcherCount);
                item.transform.GetChild(0).gameObject.SetActive(true);
                break;
            case "ButtonRain":
                PlayerPrefs.SetInt("RAIN", rainArcherCount);
                item.transform.GetChild(0).gameObject.SetActive(true);
                break;
            case "ButtonArFolow":
                PlayerPrefs.SetInt("DEATHBOW", folowArcherCount);
                item.transform.GetChild(0).gameObject.SetActive(true);
                break;
        }
        // Ten steps of +0.02 followed by ten of -0.02, so the scale goes up by 0.2 and back again.
        // Each 0.001 s wait lasts about one frame.
        for (int a = 0; a < 20; a++)
        {
            yield return new WaitForSeconds(0.001f);
            if (a < 10)
            {
                item.transform.localScale += new Vector3(0.02f, 0.02f, 0.02f);
            }
            else
            {
                item.transform.localScale -= new Vector3(0.02f, 0.02f, 0.02f);
            }
        }
        UpDateValue();
        item.transform.localScale = new Vector3(1, 1, 1);
    }
  
    public void UpDateValue()
    {
        LoadItem(rainArcher, rainArcherCount);
        LoadItem(armorArcher, armorArcherCount);
        LoadItem(folowArcher, folowArcherCount);
    }
    /// <summary>
    /// Child 1 is the count label. Child 0 is the overlay that marks the item as usable. The
    /// overlay is left alone while any cooldown runs, so a cooldown clock is not hidden partway
    /// through.
    /// </summary>
    private void LoadItem(GameObject item, int count)
    {
        item.transform.GetChild(1).GetComponent<Text>().text = count.ToString();
        if (onDelayRain && onDelayFolow && onDelayArmor)
        {
            item.transform.GetChild(0).gameObject.SetActive(count > 0);
        }
    }
    /// <summary>
    /// Ten inactive copies of achybow are created once for GetAchy to reuse.
    /// </summary>
    private void MakeArchy()
    {
        for (int a = 0; a < 10; a++)
        {
            archylist.Add(Instantiate(achybow));
        }
        for (int a = 0; a < archylist.Count; a++)
        {
            archylist[a].SetActive(false);
        }
    }
    /// <summary>
    /// Round-robin over the pool. The 11th call returns the first object again, even if it is still
    /// active.
    /// </summary>
    public GameObject GetAchy()
    {
        GameObject a = archylist[index];
        a.SetActive(true);
        index++;
        if (index == archylist.Count)
        {
            index = 0;
        }
        return a;
    }
    public void CheckHp(Vector2 p)
    {
        if (Controil.instance.checkDie < 100 && Controil.instance.checkDie > 0)
        {
            Hp.SetActive(true);
            Hp.GetComponent<FlyflowSin>().OnEnableHp();
        }
    }
    public void ShowItemKillAll(Vector2 pos)
    {
        Instantiate(killall, pos, Quaternion.identity);
    }

    /// <summary>
    /// Fires 5 + RAINUD volleys, 0.05 s apart, of 6 arrows each. For example, RAINUD 2 gives 7
    /// volleys and 42 arrows. Each arrow starts between p1.x and p2.x and up to 10 units above
    /// p2.y, with velocity (4, -7). A shoot sound plays for i = 0 and i = 3.
    /// </summary>
    public System.Collections.IEnumerator ItemArchy()
    {
        CameraEffct.instance.StartCoroutine(CameraEffct.instance.VidrateCamera());
        for (int a = 0; a < (5 + PlayerPrefs.GetInt("RAINUD")); a++)
        {
            yield return new WaitForSeconds(0.05f);
            for (int i = 0; i < 6; i++)
            {
                GameObject ar = Instantiate(archy);
                if(i==0 || i % 3 == 0)
                {
                    SoundManager.Instance.GetSoundArchiShoot();
                }
                yield return new WaitForSeconds(0.01f);
                ar.transform.position = new Vector2(UnityEngine.Random.Range(p1.position.x, p2.position.x), UnityEngine.Random.Range(p2.position.y, p2.position.y + 10));
                ar.AddComponent<Rigidbody2D>();
                ar.GetComponent<Arrow>().inshot = true;
                ar.GetComponent<Arrow>().enabled = true;
                ar.GetComponent<Rigidbody2D>().velocity = new Vector2(4, -7);
                ar.SetActive(true);
            }

        }
    }
    /// <summary>
    /// An inactive overlay (child 0) means the item is unavailable, so the press is ignored. Each
    /// item's flag also ignores presses while its own cooldown runs.
    /// </summary>
    public void UsedItem(GameObject item)
    {
        if (!item.transform.GetChild(0).gameObject.activeInHierarchy)
        {
            return;
        }
        switch (item.name)
        {
            case "ButtonArour":
                if (onDelayArmor)
                {
                    onDelayArmor = false;
                    armorArcherCount -= 1;
                    PlayerPrefs.SetInt("ARMOR", armorArcherCount);
                    // Armor lasts 5 + 5 × ARMORUD seconds. For example, level 2 gives 15 s.
                    StartCoroutine(DelayClock(item, 5 + 5 * PlayerPrefs.GetInt("ARMORUD"), armorArcherCount));
                }
                break;
            case "ButtonRain":
                if (onDelayRain)
                {
                    onDelayRain = false;
                    StartCoroutine(ItemArchy());
                    rainArcherCount -= 1;
                    PlayerPrefs.SetInt("RAIN", rainArcherCount);
                    // Rain has a fixed 4 s cooldown. The volley coroutine runs alongside it.
                    StartCoroutine(DelayClock(item, 4f, rainArcherCount));
                }
                break;
            case "ButtonArFolow":
                if (onDelayFolow)
                {
                    onDelayFolow = false;
                    folowArcherCount -= 1;
                    PlayerPrefs.SetInt("DEATHBOW", folowArcherCount);
                    // Follow arrow lasts 5 + 5 × DEATHBOWUD seconds.
                    StartCoroutine(DelayClock(item, 5+5* PlayerPrefs.GetInt("DEATHBOWUD"), folowArcherCount));
                }
                break;
        }
       
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Drains the overlay fill from 1 in 100 steps of 0.01, each step lasting time/100, for about
    /// time seconds in total. count is the value passed in when the cooldown started, and the
    /// button is re-enabled only if that count was above 0.
    /// </summary>
    public System.Collections.IEnumerator DelayClock(GameObject clockDelay,float time,int count)
    {

        switch (clockDelay.name)
        {
            case "ButtonArour":
                // This item's flag is already false here, so this call refreshes the count text
                // and leaves the overlay alone.
                UpDateValue();
                Image imagearmor = clockDelay.transform.GetChild(0).gameObject.GetComponent<Image>();
                // The player's armor object is visible only for the length of the cooldown.
                Controil.instance.armor.gameObject.SetActive(true);
                imagearmor.fillAmount = 1;
                for (int i = 0; i < 100; i++)
                {
                    imagearmor.fillAmount -= 0.01f;
                    yield return new WaitForSeconds(time / 100);
                }
                clockDelay.transform.GetChild(0).gameObject.SetActive(count > 0);
                imagearmor.fillAmount = 1;
                Controil.instance.armor.gameObject.SetActive(false);
                // The flag is reset before the final UpDateValue, so that call can recompute every
                // overlay.
                onDelayArmor = true;
                break;
            case "ButtonRain":
                UpDateValue();
                Image image = clockDelay.transform.GetChild(0).gameObject.GetComponent<Image>();
                image.fillAmount = 1;
                for (int i = 0; i < 100; i++)
                {
                    image.fillAmount -= 0.01f;
                    yield return new WaitForSeconds(time / 100);
                }
                clockDelay.transform.GetChild(0).gameObject.SetActive(count > 0);
                image.fillAmount = 1;
                onDelayRain = true;
                clockDelay.transform.GetChild(0).gameObject.SetActive(count > 0);
                break;
            case "ButtonArFolow":
                // The follow arrow starts at the button's x and y and keeps its own z. It stays
                // active until the cooldown ends.
                arowDeath.transform.position = new Vector3(clockDelay.transform.position.x, clockDelay.transform.position.y, arowDeath.transform.position.z);
                arowDeath.SetActive(true);
                arowDeath.GetComponent<TestMove>().isFalseActive = false;
                UpDateValue();
                Image image1 = clockDelay.transform.GetChild(0).gameObject.GetComponent<Image>();
                image1.fillAmount = 1;
                for (int i = 0; i < 100; i++)
                {
                    image1.fillAmount -= 0.01f;
                    yield return new WaitForSeconds(time / 100);
                }
                clockDelay.transform.GetChild(0).gameObject.SetActive(count > 0);
                image1.fillAmount = 1;
                clockDelay.transform.GetChild(0).gameObject.SetActive(count > 0);
                onDelayFolow = true;
                arowDeath.GetComponent<TestMove>().OnFalseObject();
                arowDeath.SetActive(false);
                break;
        }
        
        UpDateValue();
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Each buyBtn name is the PlayerPrefs key whose count it shows. Each updateBtn name is the key
    /// for its level, which drives both the slider and the price label.
    /// </summary>
    public void UpDateValueOnShop()
    {
        coinOnShop.text = PlayerPrefs.GetInt("COIN").ToString();
        for(int i = 0; i < buyBtn.Count; i++)
        {
            buyBtn[i].transform.Find("TextYouHave").gameObject.GetComponent<Text>().text ="You have: " + PlayerPrefs.GetInt(buyBtn[i].name).ToString();
        }   
        for(int i = 0; i < updateBtn.Count; i++)
        {
            updateBtn[i].transform.Find("Slider").gameObject.GetComponent<Slider>().value = PlayerPrefs.GetInt(updateBtn[i].name);
            int level = PlayerPrefs.GetInt(updateBtn[i].name);
            int price = 0;
            // Upgrade price by current level: 0→100, 1→200, 2→400, 3→800, 4→1200, 5→2500. Level 6,
            // and any level not listed, leaves price at 0 and shows "Full level".
            switch (level)
            {
                case 0:
                    price = 100;
                    break;
                case 1:
                     price = 200;
                    break;
                case 2:
                     price = 400;
                    break;
                case 3:
                     price = 800;
                    break;
                case 4:
                     price = 1200;
                    break;
                case 5:
                     price = 2500;
                    break;
                case 6:
                    price = 0;
                    break;
            }
            // Price 0 is the only trigger for the "Full level" label.
            if (price == 0)
            {
                updateBtn[i].transform.Find("TextPrice").gameObject.GetComponent<Text>().text = "Full level";
            }
            else
            {
                updateBtn[i].transform.Find("TextPrice").gameObject.GetComponent<Text>().text = price.ToString();
            }

        }
    }
    /// <summary>
    /// Relies on TextPrice holding an integer, since int.Parse throws otherwise. After saving, the
    /// refresh order matters: shop labels first, then counts reloaded from PlayerPrefs, then the
    /// item buttons, then the coin label. When coins are short, info page 0 is shown instead.
    /// </summary>
    public void BuyItem(GameObject item)
    {
        int price = int.Parse(item.transform.Find("TextPrice").gameObject.GetComponent<Text>().text);
        if (PlayerPrefs.GetInt("COIN") >= price)
        {
            PlayerPrefs.SetInt(item.name, PlayerPrefs.GetInt(item.name) + 1);
            PlayerPrefs.SetInt("COIN", PlayerPrefs.GetInt("COIN") - price);
            PlayerPrefs.Save();
            UpDateValueOnShop();
            UdateDate();
            UpDateValue();
            AddCoin(0);
        }
        else
        {
            ShowInfoShop(0);
        }

    }
    public void UpdateItem(GameObject item)
    {
        // The level comes from the slider that UpDateValueOnShop set from PlayerPrefs. At level 6
        // nothing happens, so the "Full level" text is never parsed.
        int level = (int)item.transform.Find("Slider").gameObject.GetComponent<Slider>().value;
        if (level < 6)
        {
            int price = int.Parse(item.transform.Find("TextPrice").gameObject.GetComponent<Text>().text);
            if (PlayerPrefs.GetInt("COIN") >= price)
            {
                PlayerPrefs.SetInt(item.name, PlayerPrefs.GetInt(item.name) + 1);
                PlayerPrefs.SetInt("COIN", PlayerPrefs.GetInt("COIN") - price);
                PlayerPrefs.Save();
                UpDateValueOnShop();
                UdateDate();
                UpDateValue();
                AddCoin(0);
                
            }
            else
            {
                ShowInfoShop(0);
            }
        }
    }
    /// <summary>
    /// Swaps which of panelShop's first two children is visible, and a second call restores the
    /// first state.
    /// </summary>
    public void OpenPanelBuyCoin()
    {
        // itemsShown is child 0's state before the toggle, and the caption is picked from it.
        bool itemsShown = panelShop.transform.GetChild(0).gameObject.activeInHierarchy;
        panelShop.transform.GetChild(0).gameObject.SetActive(!itemsShown);
        panelShop.transform.GetChild(1).gameObject.SetActive(itemsShown);
        panelShop.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = itemsShown ? "Get $  " : "Shop ";
    }
    /// <summary>
    /// Values 0 and 1 show the matching child of panelShopInfo, while 2 and above all share child
    /// 2, whose text is set per offer. Offers 1 to 4 map to indexInapp 0 to 3. Value 0 (not enough
    /// coins) only opens the info panel.
    /// </summary>
    public void ShowInfoShop(int infor)
    {
        for (int a = 0; a < panelShopInfo.transform.GetChildCount(); a++)
        {
            if (infor < 2)
            {
                panelShopInfo.transform.GetChild(a).gameObject.SetActive(a == infor);
            }
            else
            {
                panelShopInfo.transform.GetChild(a).gameObject.SetActive(a == 2);
            }
        }
        switch (infor)
        {
            case 0:
                panelShopInfo.SetActive(true);
                break;
            case 1:
                panelShop.SetActive(true);
                panelShopInfo.SetActive(true);
                indexInapp = 0;
                break;
            case 2:
                indexInapp = 1;
                panelShop.SetActive(true);
                panelShopInfo.SetActive(true);
                panelShopInfo.transform.GetChild(2).transform.GetChild(3).GetComponent<Text>().text = "Do you want to buy one 5.000 Coins for 0.99$";
                break;
            case 3:
                indexInapp = 2;
                panelShop.SetActive(true);
                panelShopInfo.SetActive(true);
                panelShopInfo.transform.GetChild(2).transform.GetChild(3).GetComponent<Text>().text = "Do you want to buy one 20.000 Coins for 2.99$";
                break;
            case 4:
                indexInapp = 3;
                panelShop.SetActive(true);
                panelShopInfo.SetActive(true);
                panelShopInfo.transform.GetChild(2).transform.GetChild(3).GetComponent<Text>().text = "Do you want to buy one 100.000 Coins for 9.99$";
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// Only child 3 of panelShopInfo is left visible. Both branches set the title line, and only
    /// the isSuccess false branch fills the detail line from indexInapp and rereads COIN into the
    /// shop label.
    /// </summary>
    public void OnPuchaseCallBack(bool isSuccess)
    {
        panelShopInfo.SetActive(true);
        for (int a = 0; a < panelShopInfo.transform.GetChildCount(); a++)
        {
            panelShopInfo.transform.GetChild(a).gameObject.SetActive(a == 3 ? true : false);
        }
        if (isSuccess)
        {
            panelShopInfo.transform.GetChild(3).transform.GetChild(2).GetComponent<Text>().text = "Successful purchase";
            panelShopInfo.transform.GetChild(3).transform.GetChild(3).GetComponent<Text>().text = string.Empty;
        }
        else
        {
            panelShopInfo.SetActive(true);
            panelShopInfo.transform.GetChild(3).transform.GetChild(2).GetComponent<Text>().text = "Successful purchase";
            switch (indexInapp)
            {
                case 0:
                    panelShopInfo.transform.GetChild(3).transform.GetChild(3).GetComponent<Text>().text = "the ads have been removed";
                    break;
                case 1:
                    panelShopInfo.transform.GetChild(3).transform.GetChild(3).GetComponent<Text>().text = "You have received 5.000 coins";
                    break;
                case 2:
                    panelShopInfo.transform.GetChild(3).transform.GetChild(3).GetComponent<Text>().text = "You have received 20.000 coins";
                    break;
                case 3:
                    panelShopInfo.transform.GetChild(3).transform.GetChild(3).GetComponent<Text>().text = "You have received 100.000 coins";
                    break;
                default:
                    break;
            }
          
            coinOnShop.text =   PlayerPrefs.GetInt("COIN").ToString();
        }
    }
}
