using UnityEngine;
using MTUnity;
using UnityEngine.UI;

public class UIBindingLang : MonoBehaviour
{
    public string key;
    // Use this for initialization
    void Start () {
	    string text = Config.Get<LangConfig>().Get(key);
        gameObject.GetComponent<Text>().text = text;
    }
}
