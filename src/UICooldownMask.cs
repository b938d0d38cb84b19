/*
 * Drains an Image's fill from 1 to 0 while cdControl is active. It raises onStart and onFinish
 * around the cooldown.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UICooldownMask : MonoBehaviour {
    public CdController cdControl;
    public Image uiImage;

    public UnityEvent onStart;
    public UnityEvent onFinish;

    public void CooldownFinished()
    {
        cdControl.Active = false;
        uiImage.fillAmount = 0f;
        onFinish.Invoke();
    }

    public void CooldownStart()
    {
        cdControl.Active = true;
        // The start time is refreshed after Active is set, so that GetProgress and Finished
        // measure from this call.
        cdControl.UpdateActiveTime();
        uiImage.fillAmount = 1f;
        onStart.Invoke();
    }

    void Update()
    {
        // While the cooldown is inactive, Update leaves the fill untouched.
        if (cdControl.Active)
        {
            if (cdControl.Finished())
            {
                CooldownFinished();
            }
            else
            {
                // The fill is the remaining portion of the cooldown. For example, a progress of
                // 0.25 gives a fill of 0.75.
                uiImage.fillAmount = 1f - cdControl.GetProgress();
            }
        }
    }
}
