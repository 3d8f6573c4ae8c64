/*
 * Keeps one persistent object that downloads a JSON settings file from linkId at start. It then
 * hands ad unit ids to AdmodADS.Init and death counters to Uimanager. Every path ends by calling
 * AdmodADS.Init, falling back to the ids AdmodADS already holds when the download or parsing
 * fails.
 */
using Alledor.MiniJSONlordavio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadAPIID : MonoBehaviour
{
    public static LoadAPIID instance;
    private string settingsText;
    public string linkId;
    public string gameName;
    public string urlLinkGameLike;

    void Awake()
    {
        Application.targetFrameRate = 50;
        // A later copy destroys itself, so instance keeps pointing at the first one.
        if(instance)
        {
            Destroy(gameObject);
        } else
        {
            instance = this;
        }
        DontDestroyOnLoad(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(GetDataInternet());
    }
    private IEnumerator GetDataInternet()
    {
        WWW w = new WWW(linkId);

            yield return w;
            if (w.error != null)
        {
            AdmodADS.instance.Init(AdmodADS.instance.Baner, AdmodADS.instance.fullBaner);
        }
        else
        {
            try
            {
                settingsText = w.text;

                // If the text is not a JSON object, data is null and the lookup below throws,
                // reaching the catch.
                Dictionary<string, object> data = Json.Deserialize(settingsText) as Dictionary<string, object>;

                // The expected layout is gameName → admod → id{banner, fullbanner} and
                // setting{countdie, scoredie}.
                Dictionary<string, object> gameNameItem = (Dictionary<string, object>)data[gameName];
                Dictionary<string, object> Admod = (Dictionary<string, object>)gameNameItem["admod"];
                Dictionary<string, object> ID = (Dictionary<string, object>)Admod["id"];
                Dictionary<string, object> setting = (Dictionary<string, object>)Admod["setting"];
                // A missing key, a wrong type or a non-numeric value throws into the catch, and
                // delay may already be set by then.
                Uimanager.instance.delay = int.Parse(setting["countdie"].ToString());
                Uimanager.instance.delayScore = int.Parse(setting["scoredie"].ToString());
                AdmodADS.instance.Init(ID["banner"].ToString(), ID["fullbanner"].ToString());
            }
            catch (System.Exception)
            {
                // Settings that can't be read, as a failed download, leave the ids already set.
                AdmodADS.instance.Init(AdmodADS.instance.Baner, AdmodADS.instance.fullBaner);
            }
        }
        
    }
    public void OpenUrrLike()
    {
        Application.OpenURL(urlLinkGameLike);
    }
}
