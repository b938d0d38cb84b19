/*
 * Writes the localized string for key into this object's Text once, at start.
 */
using UnityEngine;
using MTUnity;
using UnityEngine.UI;

public class UIBindingLang : MonoBehaviour
{
    public string key;
    // Use this for initialization
    void Start () {
        gameObject.GetComponent<Text>().text = Config.Get<LangConfig>().Get(key);
    }
}
