/*
 * Works as a two-state toggle button. Setting IsOn stores the state and swaps the label and the on
 * and off images. Start hooks the Button's click to flip IsOn. The display stays as built in the
 * scene until IsOn is first assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISwitchButton : MonoBehaviour {
    public Text labelText;
    public string onLabel;
    public string offLabel;

    public GameObject onImage;
    public GameObject offImage;

    private Button _button;
    private bool _on;

    public bool IsOn
    {
        get
        {
            return _on;
        }
        set 
        {
            _on = value;
            // Every assignment redraws, even when the value has not changed, so the first
            // assignment always shows a matching state.
            if (_on)
            {
                SetOn();
            }
            else
            {
                SetOff();
            }
        }
    }

    // Use this for initialization
    void Start () {
        _button = GetComponent<Button>();
        // This component reports no change. Owners such as UISettingsBox handle the same click
        // themselves.
        _button.onClick.AddListener(Switch);
    }

    private void SetOn()
    {
        labelText.text = onLabel;
        onImage.SetActive(true);
        offImage.SetActive(false);
    }

    private void SetOff()
    {
        labelText.text = offLabel;
        onImage.SetActive(false);
        offImage.SetActive(true);
    }

    private void Switch()
    {
        IsOn = !IsOn;
    }

}
