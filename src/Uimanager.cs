/*
 * Holds the score and play state and drives the UI around a round: the sound toggle, HP slider,
 * score pop, loss screen, replay and pause. Settings and totals persist in PlayerPrefs under
 * "scoreMax", "Sound", "Howplay" and "COIN". A loss runs OnLost, then ActionOnLost two seconds
 * later, which may show ads and starts OnLosts to bank coins, count up kills and record a new
 * best. Replay resets score and HP, and DelayOnRePlay rebuilds the player and resets ManagerEnamy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Uimanager : MonoBehaviour
{
    public int score;
    public Text txtScore;
    public Text txtDelayScore;
    public Text txtMaxScore;
    public Text txtMaxScoreOnmain;

    public Text txtTotalCoin;
    public Text txtCoin;

    public static Uimanager instance;
    public bool isPlay;

    public GameObject PaneLost;

    public GameObject makeplayer;

    public Transform positionplayer;

    public Slider sliderHp;

    public Image imgSlider;

    public GameObject btnPlay;

    public GameObject setSound;

    public Image imgDelay;

    int lostCount;

    /// <summary>
    /// Fills imgDelay in 25 steps of 0.04, reaching 1 after at least 25 x 0.015 = 0.375 seconds,
    /// then lets Controil shoot again.
    /// </summary>
    public IEnumerator DelayShot()
    {
        imgDelay.fillAmount = 0;
        for (int i = 0; i < 25; i++)
        {
            yield return new WaitForSeconds(0.015f);
            imgDelay.fillAmount += 0.04f;

        }
        Controil.instance.delayShot = true;
        yield return new WaitForSeconds(0f);
    }
        // Use this for initialization
    private void Awake()
    {
        // Set in Awake so other Start methods, such as Enmayrun reading score, find it.
        instance = this;
        if (!PlayerPrefs.HasKey("scoreMax"))
        {
            PlayerPrefs.SetInt("scoreMax", 0);
        }
        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Sound", 1);
        }

        if (!PlayerPrefs.HasKey("Howplay"))
        {
            PlayerPrefs.SetInt("Howplay", 0);
        }
        PlayerPrefs.Save();
    }
    void Start ()
    {
        score = 0;
        // Sound 1 means on: child 0 is shown and the main camera's AudioListener is enabled.
        // Otherwise child 1 is shown and the listener is off, which mutes all audio.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            setSound.transform.GetChild(0).gameObject.SetActive(true);
            setSound.transform.GetChild(1).gameObject.SetActive(false);
            Camera.main.gameObject.GetComponent<AudioListener>().enabled = true;

        }
        else
        {
            setSound.transform.GetChild(0).gameObject.SetActive(false);
            setSound.transform.GetChild(1).gameObject.SetActive(true);

            Camera.main.gameObject.GetComponent<AudioListener>().enabled = false;
        }

        txtMaxScoreOnmain.text = PlayerPrefs.GetInt("scoreMax").ToString() + " Best";
    }

    public void SetSound()
    {
        // Toggles the saved flag, then applies the same UI and listener state as Start.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            PlayerPrefs.SetInt("Sound", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
        PlayerPrefs.Save();
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            setSound.transform.GetChild(0).gameObject.SetActive(true);
            setSound.transform.GetChild(1).gameObject.SetActive(false);
            Camera.main.gameObject.GetComponent<AudioListener>().enabled = true;

        }
        else
        {
            setSound.transform.GetChild(0).gameObject.SetActive(false);
            setSound.transform.GetChild(1).gameObject.SetActive(true);

            Camera.main.gameObject.GetComponent<AudioListener>().enabled = false;
        }
    }
    /// <summary>
    /// Moves the slider one unit per step, with steps at least 0.005 seconds apart; the sign picks
    /// the direction and the final color. For example, -30 gives 30 decrements and red, 100 gives
    /// 100 increments and green, and 0 gives no steps and green.
    /// </summary>
    public IEnumerator ChanGevalueSlide(int value)
    {
        if (value < 0)
        {
            for (int i = 0; i < Mathf.Abs(value); i++)
            {
                yield return new WaitForSeconds(0.005f);
                sliderHp.value--;
            }
            imgSlider.color = Color.red;
        }
        else
        {
            for (int i = 0; i < Mathf.Abs(value); i++)
            {
                yield return new WaitForSeconds(0.005f);
                sliderHp.value++;

            }
            imgSlider.color = Color.green;
        }
    }

    public void OnPlay()
    {
        Invoke("GetPlay", 0.3f); 
    }

    public void OpPlayOnHowPlay()
    {
        GetComponent<Animator>().SetBool("hpl", false);
        Time.timeScale = 1;
    }

    void GetPlay()
    {
        isPlay = true;
        // On the first run only, shows the how-to-play animation and freezes time; OpPlayOnHowPlay
        // resumes it.
        if(PlayerPrefs.GetInt("Howplay") == 0)
        {
            GetComponent<Animator>().SetBool("hpl", true);
            Time.timeScale = 0;
            PlayerPrefs.SetInt("Howplay", 1);
            PlayerPrefs.Save();
        }
    }
    public void UpdateScore()
    {
        score++;
        txtScore.text = score.ToString();
        // Pops the first inactive child of the score text; if all children are active, no pop is
        // shown.
        foreach (Transform ob in txtScore.transform)
        {
            if (!ob.gameObject.activeInHierarchy)
            {
                StartCoroutine(DelayScaleScore(ob.gameObject));
                break;
            }
        }
    }
    private float scaleStep = 0.1f;
    IEnumerator DelayScaleScore(GameObject ob)
    {
        ob.SetActive(true);

        // Seven steps grow the scale by 0.1 each, from 1 to 1.7, and seven shrink it back; the
        // reset below removes float drift.
        for (int i = 0; i < 14; i++)
        {
            yield return new WaitForSeconds(0.002f);
            if (i < 7)
            {
                txtScore.transform.localScale += new Vector3(scaleStep, scaleStep, scaleStep);
            }
            else
            {
                txtScore.transform.localScale += new Vector3(-scaleStep, -scaleStep, -scaleStep);
            }
        }
        txtScore.transform.localScale = new Vector3(1, 1, 1);
        yield return new WaitForSeconds(1f);
        ob.SetActive(false);
    }

    public int delay = 2;
    public int delayScore = 10;
    public void OnLost()
    {
        Invoke("ActionOnLost", 2f);
        txtScore.gameObject.SetActive(false);

     }
    void ActionOnLost()
    {
        PaneLost.SetActive(true);
        // lostCount counts every loss, whatever the score. With delay 2 and delayScore 10, the
        // full-screen ad shows on every second loss whose score is at least 10.
        lostCount++;
        if (score >= delayScore && lostCount % delay == 0)
        {
            AdmodADS.instance.ShowFullBaner();
        }
        AdmodADS.instance.ShowBaner();
        StartCoroutine(OnLosts());
    }

    public void Replay()
    {
        PaneLost.SetActive(false);
        // The coroutine runs up to its first yield right here, so the player, items and spawn
        // lists are reset before the score is cleared.
        StartCoroutine(DelayOnRePlay());
        score = 0;
        txtScore.text = score.ToString();
        // Raises the slider by up to 100 steps; the Slider clamps at its maximum.
        StartCoroutine(ChanGevalueSlide(100));
        GetComponent<Animator>().SetBool("newBest", false);
        btnPlay.SetActive(false);
        txtScore.gameObject.SetActive(true);
        Time.timeScale = 1;
        AdmodADS.instance.Hidebaner();
    }
    IEnumerator DelayOnRePlay()
    {
        

        // FindGameObjectsWithTag returns only active objects, so items that are already hidden are
        // left alone.
        GameObject[] hpItems = GameObject.FindGameObjectsWithTag("hp");
        for(int i = 0;i < hpItems.Length;i++)
        {
            hpItems[i].GetComponent<FlyflowSin>().gameObject.SetActive(false);
        }

        GameObject[] dieAllItems = GameObject.FindGameObjectsWithTag("dieall");
        for (int i = 0; i < dieAllItems.Length; i++)
        {
            dieAllItems[i].GetComponent<FlyflowSin>().gameObject.SetActive(false);
        }
        // isPlay false stops ManagerEnamy from spawning during the one-second reset.
        isPlay = false;
        if (Controil.instance)
        {
            Vector3 pos = Controil.instance.gameObject.transform.position;
            Destroy(Controil.instance.gameObject);
            Instantiate(makeplayer, pos, Quaternion.identity);
        }
        List<GameObject> deleteall = new List<GameObject>();
        deleteall.AddRange(GameObject.FindGameObjectsWithTag("destroid"));
        for(int i = 0;i < deleteall.Count;i++)
        {
            Destroy(deleteall[i]);
        }
        
        ManagerEnamy.instance.OnRePlay();

        yield return new WaitForSeconds(1f);
        isPlay = true;
    }

    public IEnumerator OnLosts()
    {
        txtDelayScore.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        bool newBest = false;
        
        txtMaxScore.text = PlayerPrefs.GetInt("scoreMax").ToString() + " Best";
        
        // Adds this round's coins to the saved total, then zeroes the round's count.
        PlayerPrefs.SetInt("COIN", Manageritem.instance.coin + PlayerPrefs.GetInt("COIN"));
        PlayerPrefs.Save();
        txtTotalCoin.text = PlayerPrefs.GetInt("COIN").ToString();
        txtCoin.text = Manageritem.instance.coin.ToString();
        Manageritem.instance.coin = 0;
        Manageritem.instance.AddCoin(0);
        Manageritem.instance.UpDateValueOnShop();
        // Checked before the count-up; a tie with the best is not a new best.
        if (score > PlayerPrefs.GetInt("scoreMax"))
        {
            newBest = true;
        }
        // Below 15 the count rises by one every 0.1 seconds. Otherwise it takes 15 steps of score
        // / 15 (integer), so a score of 37 shows 2, 4, ... 30 before the exact 37 below.
        if(score < 15)
        {
            int value = 0;
            for (int i = 0; i < score; i++)
            {
                yield return new WaitForSeconds(0.1f );
                value++;
                txtDelayScore.text = value.ToString() + " kill";
                SoundManager.Instance.GetSoundScore();
            }
        }
        else
        {
            int step = score / 15;
            int value = 0;
            for (int i = 0; i < 15; i++)
            {
                yield return new WaitForSeconds(0.1f);
                value += step;
                txtDelayScore.text = value.ToString() + " kill";
                SoundManager.Instance.GetSoundScore();
            }
        }
        txtDelayScore.text = score.ToString() + " kill";
        txtDelayScore.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        Debug.Log(newBest);
        if (newBest)
        {
            // Written to PlayerPrefs here but saved to disk by the Save call after the block.
            PlayerPrefs.SetInt("scoreMax", score);
            SoundManager.Instance.newBest.Play();
            gameObject.GetComponent<Animator>().SetBool("newBest", true);
            
            txtMaxScore.text = PlayerPrefs.GetInt("scoreMax").ToString() + " New Best";
        }

        btnPlay.SetActive(true);
        PlayerPrefs.Save();
    }

    public GameObject panelPause;

    public void Pause(bool isPause)
    {
        panelPause.SetActive(isPause);
        // timeScale 0 also stalls WaitForSeconds coroutines and Invoke delays, since they use
        // scaled time.
        Time.timeScale = isPause ? 0 : 1;
    }

    public void GotoMainMenu()
    {
        // timeScale persists across scene loads, so it is reset before the current scene is
        // reloaded.
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevelName);
    }
}
