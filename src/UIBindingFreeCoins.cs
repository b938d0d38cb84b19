/*
 * Every frame, shows the free-coin countdown as mm:ss with a waiting label. Once the countdown
 * ends it switches to a PLAY caption.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBindingFreeCoins : MonoBehaviour 
{
    public Text waitingText;
    public Text countdownText;

	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
        int countdown = User.Instance.FreeCoinsCountdown;
        if (countdown > 0)
        {
            countdownText.text = string.Format("{0:00}:{1:00}", countdown/60, countdown%60);
            if (!waitingText.gameObject.activeSelf)
            {
                waitingText.gameObject.SetActive(true);
            }
        }
        else
        {
            // The check on the label's active state means PLAY is written and the label hidden
            // only once per transition, not on every frame.
            if (waitingText.gameObject.activeSelf)
            {
                countdownText.text = "PLAY";
                waitingText.gameObject.SetActive(false);
            }
        }
	}
}
