/*
 * Shows the sound settings box. Start sets the two switches from User's sound flags. The click
 * handlers flip those flags, while each UISwitchButton flips its own display through its own click
 * listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISettingsBox : UIBox {
    public UISwitchButton sfxButton;
    public UISwitchButton bgmButton;

    void Start()
    {
        User user = User.Instance;
        sfxButton.IsOn = user.Sfx;
        bgmButton.IsOn = user.Bgm;
    }

    public void OnBgmSwitchClicked()
    {
        User.Instance.Bgm = !User.Instance.Bgm;
    }

    public void OnSfxSwitchClicked()
    {
        User.Instance.Sfx = !User.Instance.Sfx;
    }
}
