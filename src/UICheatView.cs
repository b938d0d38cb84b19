/*
 * Plays the clickEffect particle at each position that the MTCheatView on the same object reports.
 * It subscribes in Start and unsubscribes in OnDestroy, so no handler outlives this component.
 */
using UnityEngine;


using MTUnity;

public class UICheatView : MonoBehaviour {
    public GameObject clickEffect;
    private MTCheatView mtCheatView;

    // Use this for initialization
    void Start () {
        mtCheatView = GetComponent<MTCheatView>();
        if (mtCheatView!=null)
        {
            mtCheatView.myCoded += OnCoded;
        }
    }

    void OnDestroy()
    {
        if (mtCheatView != null)
        {
            mtCheatView.myCoded -= OnCoded;
        }
    }

    void OnCoded(Vector3 pos, int code, bool finished)
    {
        Debug.Log("OnCoded pos = " + pos + ",code = " + code + ",finished = " + finished);
        // Only pos is used for the effect. The code and finished values are just logged.
        ParticleHelper.instance.Show(clickEffect, pos, 1.0f);
    }
}
