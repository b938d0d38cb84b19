/*
 * Every frame, shows the free-coin countdown as minutes and seconds, or a localized prompt once
 * the countdown reaches zero.
 */
using MTUnity;
using UnityEngine;
using UnityEngine.UI;

public class UIBindingAdsCD : MonoBehaviour
{
    public Text countdownText;

    string playStr;
	// Use this for initialization
	void Start ()
	{
	    playStr = Config.Get<LangConfig>().Get("resurrectBox.ads");	   
	}
	
	// Update is called once per frame
	void Update ()
    {
        int countdown = User.Instance.FreeCoinsCountdown;
        if (countdown >0)
        {
            // Example: 125 seconds gives 2 and 5, shown as 02:05.
            countdownText.text = string.Format("{0:00}:{1:00}", countdown/60, countdown%60);
        }
        else
        {
            countdownText.text = playStr;
        }
	}
}
