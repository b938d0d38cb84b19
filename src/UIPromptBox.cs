using UnityEngine;
using UnityEngine.UI;

using System;

public class UIPromptBox : UIBox
{
    public Text titleText;
    public Text contentText;
    public Button okButton;
    

    private Action _onClose;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Show(string title, string content, Action onClose = null)
    {
        titleText.text = title;
        contentText.text = content;
        _onClose = onClose;

        base.Show(true);
    }

    /// <summary>
    /// Any close, not only the OK button, runs the callback once after hiding, so the callback may
    /// open this box again with a callback of its own.
    /// </summary>
    public override void Close()
    {
        Action onClose = _onClose;
        _onClose = null;
        base.Close();

        if (onClose != null)
        {
            onClose();
        }
    }
}
