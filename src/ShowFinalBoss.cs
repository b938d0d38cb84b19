using UnityEngine;
using Spine.Unity;

/// <summary>
/// The final boss behind the battlefield. It fades in as the mobs' attacks on the tower near
/// completion, and appears in full when the tower falls.
/// </summary>
public class ShowFinalBoss : MonoBehaviour
{
    public SkeletonAnimation anim;
    /// <summary>
    /// Alpha of the boss when the summon progress is full but the tower still stands.
    /// </summary>
    public float summonAlpha = 0.5f;
    public string showAnimation = "Show";
    public string idleAnimation = "Idle";

    private bool _shown;

    void Awake()
    {
        Z.Set(gameObject, Z.FinalBoss);
    }

    /// <summary>
    /// Hides the boss for a new battle.
    /// </summary>
    public void Reset()
    {
        _shown = false;
        anim.state.ClearTracks();
        anim.Skeleton.SetToSetupPose();
        anim.Skeleton.A = 0f;
    }

    /// <summary>
    /// Progress runs from 0 to 1, the furthest cast of any mob attacking the tower; it is ignored
    /// once the boss has been shown.
    /// </summary>
    public void UpdateSummonProgress(float progress)
    {
        if (_shown)
        {
            return;
        }
        anim.Skeleton.A = Mathf.Clamp01(progress) * summonAlpha;
    }

    public void ShowBoss()
    {
        _shown = true;
        anim.Skeleton.A = 1f;
        anim.state.SetAnimation(0, showAnimation, false);
        anim.state.AddAnimation(0, idleAnimation, true, 0f);
    }
}
