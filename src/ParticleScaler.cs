using UnityEngine;

/// <summary>
/// Scales an effect uniformly; a scale of 1 is the effect's size as authored.
/// </summary>
public class ParticleScaler : MonoBehaviour
{
    private float _particleScale = 1f;

    public float particleScale
    {
        get
        {
            return _particleScale;
        }
        set
        {
            _particleScale = value;
            transform.localScale = Vector3.one * value;
        }
    }
}
