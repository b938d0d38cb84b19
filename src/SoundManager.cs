using UnityEngine;
using MTUnity;

/// <summary>
/// Plays the game's sounds through one AudioSource and its music through another. Sounds follow
/// User.Sfx at each play; music follows User.Bgm and its changes.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioClip music;
    public AudioClip win;
    public AudioClip lose;
    public AudioClip collectCoin;
    public AudioClip towerAttack;
    public AudioClip freeze;
    public AudioClip unfreeze;
    public AudioClip skillEnrage;
    public AudioClip skillHolyShield;
    public AudioClip[] heroAttack;

    private AudioSource _sfxSource;
    private AudioSource _bgmSource;

    public static SoundManager Instance
    {
        get { return SingleObject.Get<SoundManager>(); }
    }

    void Awake()
    {
        _sfxSource = gameObject.AddComponent<AudioSource>();
        _bgmSource = gameObject.AddComponent<AudioSource>();
        _bgmSource.loop = true;
        _bgmSource.clip = music;

        UIData.AddListener(UIDataProp.Bgm, OnBgmChange);
    }

    void Start()
    {
        UpdateMusic(User.Instance.Bgm);
    }

    void OnDestroy()
    {
        UIData.RemoveListener(UIDataProp.Bgm, OnBgmChange);
    }

    /// <summary>
    /// Sounds overlap; nothing plays while sound effects are switched off.
    /// </summary>
    public void PlaySound(AudioClip clip)
    {
        if (clip != null && User.Instance.Sfx)
        {
            _sfxSource.PlayOneShot(clip);
        }
    }

    public void PlayRandomSound(AudioClip[] clips)
    {
        if (clips != null && clips.Length > 0)
        {
            PlaySound(clips[Random.Range(0, clips.Length)]);
        }
    }

    /// <summary>
    /// Uses the value it is handed: the profile sends it while it is still being loaded.
    /// </summary>
    void OnBgmChange(object value)
    {
        UpdateMusic((bool)value);
    }

    void UpdateMusic(bool bgm)
    {
        if (bgm && music != null)
        {
            if (!_bgmSource.isPlaying)
            {
                _bgmSource.Play();
            }
        }
        else
        {
            _bgmSource.Stop();
        }
    }
}
