/*
 * Moves and resizes a mask object so it covers a target UI rect. The script is reached through a
 * shared instance.
 */
using MTUnity;
using UnityEngine;

public class UIGuideMask : MonoBehaviour
{

    public GameObject mask;
    private static float maskSize = 100.0f;
    public static UIGuideMask Instance { get { return SingleObject.Get<UIGuideMask>(); } }

    public void Show(RectTransform rectObject,float scale)
    {
        mask.transform.position = rectObject.position;
        // Scale equals the rect size times scale divided by 100: a 200 by 50 rect at scale 1 gives
        // 2 by 0.5.
        mask.transform.localScale = new Vector3(rectObject.rect.width * scale / maskSize, rectObject.rect.height * scale / maskSize, 1.0f);
    }
}
