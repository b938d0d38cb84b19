using UnityEngine;

/// <summary>
/// Shows a value from 0 to 1 by scaling the bar's x; the bar's pivot sits at its left end.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public Transform bar;

    private float _progress;

    public float progress
    {
        get
        {
            return _progress;
        }
        set
        {
            _progress = Mathf.Clamp01(value);
            if (bar != null)
            {
                Vector3 scale = bar.localScale;
                scale.x = _progress;
                bar.localScale = scale;
            }
        }
    }
}
