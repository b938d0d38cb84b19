/*
 * Polls every frame. Shows FULL when current lives are at or above the configured maximum, and
 * otherwise the user's life regeneration countdown text.
 */
using MTUnity;
using UnityEngine;
using UnityEngine.UI;
//<summary>
//用以显示玩家体力
//</summary>
[RequireComponent(typeof(Text))]
public class UIBindingLifeRegen : MonoBehaviour
{
    private Text _text;
    private User _user;
    private int _maxLife;
	// Use this for initialization
	void Start ()
	{
	    _text = GetComponent<Text>();
	    _user = User.Instance;
	    // Cached once at start and compared on every frame.
	    _maxLife = Config.Get<GlobalConfig>().lives;
        UpdateProperty();
	}

    
    void Update () {
        UpdateProperty();
    }

    void UpdateProperty()
    {
        if (_user.CurrentLife >= _maxLife)
        {
            _text.text = "FULL";
        }
        else
        {
            _text.text = _user.GetLifeRegenCountDown();
        }
    }

}
