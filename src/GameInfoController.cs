/*
 * Every 30 seconds, stops the information bar and, if any keys are configured, plays a randomly
 * chosen key for duration seconds.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class GameInfoController : MonoBehaviour
{
    [SerializeField]
    private float duration = 30.0f;
    private float counter;
    private int index;
    private string infoKey = "txt_gameInfo_";

    protected List<string> mkeyList;
    /// <summary>
    /// Parsed only on first use from the InformationBarConfiguration JSON, adding the Key of each
    /// InformationBar entry that has one; without that array the list stays empty.
    /// </summary>
    public List<string> KeyList
    {
        get
        {
            if (mkeyList == null)
            {
                mkeyList = new List<string>();

                var result = JSON.Parse(GameSetting.InformationBarConfiguration);
                if (result["InformationBar"] != null)
                {
                    JSONArray array = result["InformationBar"].AsArray;
                    foreach (JSONNode node in array)
                    {
                        if (node["Key"] != null)
                        {
                            mkeyList.Add(node["Key"].Value);
                        }
                    }
                }
            }
            return mkeyList;
        }
    }

    void Update()
    {
        // counter starts at 0, so the first frame already plays a message; the 30 s repeat is
        // fixed and independent of duration.
        if (counter > 0)
            counter -= Time.deltaTime;
        else
        {
            counter = 30;
            InformationBarController.Instance.Stop();
            if (KeyList.Count > 0)
            {
                InformationBarController.Instance.Play(KeyList[UnityEngine.Random.Range(0, KeyList.Count)], duration);
            }
        }
    }
}
