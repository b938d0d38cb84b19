/*
 * Shows an award notice that closes itself. Show opens the box, lights the icon whose position
 * matches the item type's numeric value, and fills the text from the type name and amount. It then
 * starts a countdown coroutine that calls Close.
 */
using MTUnity;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIAwardBox : UIBox
{
    public static readonly float defaultDuration = 2.0f;

    public GameObject[] awardIcons;
    public Text title;
    public Text info;
    public Text desc;

    //显示一段时间(默认2s)，自动关闭
    public void Show(SystemItemType type, ulong value, float duration = -1 )
    {
        // Any negative duration, including the default -1, means the two-second default.
        if (duration < 0)
            duration = defaultDuration;
        Show();
        UpdateUI(type, value);
        // A box still open from an earlier award gets the new award's full duration.
        StopAllCoroutines();
        StartCoroutine(DelayClose(duration));
    }

    //根据传入值，设置图片
    private void UpdateUI(SystemItemType type, ulong value)
    {
        // Icons are matched by enum value, so awardIcons must be in the same order as
        // SystemItemType. A value past the end of the array shows no icon.
        int index = (int)type;
        string typeName = type.ToString();
        for (int i = 0; i < awardIcons.Length; ++i)
        {
            awardIcons[i].SetActive(i == index);
        }
        info.text = typeName + " Received";
        desc.text = "+ " + Helper.formatLargeNumber(value) + " " + typeName;
    }

    IEnumerator DelayClose(float duration)
    {
        float count = 0;
        while (count < duration)
        {
            // Counts unscaled time while the game is paused (timeScale 0), so the box still closes
            // after the given duration.
            if (Time.timeScale > 0)
                count += Time.deltaTime;
            else
                count += Time.unscaledDeltaTime;
            yield return null;
        }
        Close();
    }
}
