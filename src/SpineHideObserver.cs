using UnityEngine;
using Spine;
using Spine.Unity;

/// <summary>
/// Shows a skeleton, such as the hero's blade shadow, for one play of an animation and hides its
/// renderer once that animation has ended.
/// </summary>
public class SpineHideObserver : MonoBehaviour
{
    private SkeletonAnimation _anim;
    private Renderer _renderer;
    private float _hideTime;

    void Awake()
    {
        _anim = GetComponent<SkeletonAnimation>();
        _renderer = GetComponent<Renderer>();
    }

    public void ShowAnimation(string name)
    {
        TrackEntry entry = _anim.state.SetAnimation(0, name, false);
        _hideTime = Time.time + entry.Animation.Duration;
        if (_renderer != null)
        {
            _renderer.enabled = true;
        }
    }

    void Update()
    {
        if (_renderer != null && _renderer.enabled && Time.time >= _hideTime)
        {
            _renderer.enabled = false;
        }
    }
}
