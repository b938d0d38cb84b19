using UnityEngine;
using UnityEngine.UI;

public class UINPCBox : UIBox
{
    public Button okButton;
    public Text largeText;
    public Text smallText;
    public GameObject largePanel;
    public GameObject smallPanel;

    private System.Action _onOK;

    /// <summary>
    /// Without a callback the large text-only panel is used. With one, the small panel and the OK
    /// button are shown.
    /// </summary>
    public void Show(string text, System.Action onOK = null, bool modal = false)
    {
        bool largeBox = onOK == null;
        _onOK = onOK;
        okButton.gameObject.SetActive(!largeBox);
        largePanel.SetActive(largeBox);
        smallPanel.SetActive(!largeBox);
        if (largeBox)
        {
            largeText.text = text;
        }
        else
        {
            smallText.text = text;
        }
        base.Show(modal);
    }

    public void OnOKClicked()
    {
        // Closes first so the callback may open another box. The callback is cleared before it
        // runs, so it fires only once and a callback it sets by reopening this box stays.
        Close();
        System.Action onOK = _onOK;
        _onOK = null;
        if (onOK != null)
        {
            onOK();
        }
    }
}
