/*
 * Owns the game's audio sources and clips and stores the music and effects switches in PlayerPrefs
 * as "TRUE"/"FALSE" strings, applying them as volumes. It fades the waterfall loop and keeps
 * background music going through a self-restarting coroutine. On app pause it schedules a local
 * notification for the next gift time read from save data. It also holds a snapshot texture with
 * its size.
 */
using UnityEngine;
using System.Collections;
using DradaVan;

public class SoundManager : MonoBehaviour
{
    public static SoundManager _instance;

    public AudioSource _bgmAudioSource;
    public AudioSource _sfxAudioSource;
    public AudioSource _extraAudioSource;
    public AudioSource _waterfallAudioSource;
    public AudioSource _windAudioSource;

    public AudioClip[] _bgmAudioClips;
    public AudioClip[] _sfxAudioClips;
    public AudioClip[] _holeCupClips;

    private bool _isWaterfallMap;
    private Coroutine _waterfallCoroutine;

    [HideInInspector]
    public int _gameoverCount;

    private int _bgmIndex;

    private System.DateTime _curTime;
    private System.DateTime _giftTime;
    private System.TimeSpan _compareTime;
    private string[] _date;

    [HideInInspector]
    public Texture2D _snapshotTexture;
    [HideInInspector]
    public float _snapshotWidth;
    [HideInInspector]
    public float _snapshotHeight;

    void Awake()
    {
        // Each Awake overwrites the static reference, and the object is kept across scene loads.
        _instance = this;
        DontDestroyOnLoad(gameObject);
        InitSoundOnOff();
    }

    void InitSoundOnOff()
    {
        // A stored value other than "TRUE" or "FALSE" matches no case and leaves the volumes as
        // set on the sources.
        switch(PlayerPrefs.GetString("SOUND_ONOFF", "TRUE"))
        {
            case "TRUE":
                _bgmAudioSource.volume = 1.0f;
                break;
            case "FALSE":
                _bgmAudioSource.volume = 0.0f;
                break;
        }
        switch(PlayerPrefs.GetString("SOUND_SFX_ONOFF", "TRUE"))
        {
            case "TRUE":
                _sfxAudioSource.volume = 1.0f;
                _extraAudioSource.volume = 1.0f;
                _windAudioSource.volume = 0.5f;
                break;
            case "FALSE":
                _sfxAudioSource.volume = 0.0f;
                _extraAudioSource.volume = 0.0f;
                _windAudioSource.volume = 0.0f;
                break;
        }
    }

    /// <summary>
    /// Flips the stored music switch, applies the volume and returns the new state. An unrecognised
    /// stored value changes nothing and returns true.
    /// </summary>
    public bool SetSoundOnOff()
    {
        bool _b = true;
        switch (PlayerPrefs.GetString("SOUND_ONOFF", "TRUE"))
        {
            case "TRUE":
                PlayerPrefs.SetString("SOUND_ONOFF", "FALSE");
                _bgmAudioSource.volume = 0.0f;
                _b = false;
                break;
            case "FALSE":
                PlayerPrefs.SetString("SOUND_ONOFF", "TRUE");
                _bgmAudioSource.volume = 1.0f;
                _b = true;
                break;
        }
        return _b;
    }

    public bool SetSoundSFXOnOff()
    {
        bool _b = true;
        switch(PlayerPrefs.GetString("SOUND_SFX_ONOFF", "TRUE"))
        {
            case "TRUE":
                PlayerPrefs.SetString("SOUND_SFX_ONOFF", "FALSE");
                _sfxAudioSource.volume = 0.0f;
                _extraAudioSource.volume = 0.0f;
                _windAudioSource.volume = 0.0f;
                _b = false;
                break;
            case "FALSE":
                PlayerPrefs.SetString("SOUND_SFX_ONOFF", "TRUE");
                _sfxAudioSource.volume = 1.0f;
                _extraAudioSource.volume = 1.0f;
                _windAudioSource.volume = 0.5f;
                _b = true;
                break;
        }
        return _b;
    }

    public void SetWaterfallDefault()
    {
        _isWaterfallMap = false;
        _waterfallAudioSource.volume = 0.0f;
    }

    public void SetWaterfallSound(bool _isOn)
    {
        // With effects off no fade runs, so the waterfall source stays at its current volume.
        if(PlayerPrefs.GetString("SOUND_SFX_ONOFF", "TRUE").Equals("FALSE"))
        {
            return;
        }
        // Stopping the running fade first keeps a fade-in and a fade-out from fighting over the
        // volume.
        if (_waterfallCoroutine != null)
            StopCoroutine(_waterfallCoroutine);
        if (_isOn)
        {
            if (_waterfallAudioSource.volume >= 0.25f)
                return;
            _waterfallCoroutine = StartCoroutine(CoWaterfallSoundIn());
        }
        else
        {
            if (_waterfallAudioSource.volume <= 0.0f)
                return;
            _waterfallCoroutine = StartCoroutine(CoWaterfallSoundOut());
        }
        
    }

    IEnumerator CoWaterfallSoundIn()
    {
        // Steps of 0.05 reach 0.25 in about five iterations, and each wait lasts at least a frame.
        // The final assignment removes any float overshoot.
        while(_waterfallAudioSource.volume < 0.25f)
        {
            _waterfallAudioSource.volume += 0.05f;
            yield return new WaitForSeconds(0.006f);
        }
        _waterfallAudioSource.volume = 0.25f;
        yield return null;
    }

    IEnumerator CoWaterfallSoundOut()
    {
        while (_waterfallAudioSource.volume > 0.0f)
        {
            _waterfallAudioSource.volume -= 0.05f;
            yield return new WaitForSeconds(0.006f);
        }
        _waterfallAudioSource.volume = 0.0f;
        yield return null;
    }

    public void PlayBGM(E.BGMTYPE type)
    {
        switch(type)
        {
            case E.BGMTYPE.INGAME:
                if(_bgmAudioSource.isPlaying)
                {
                    return;
                }
                _bgmAudioSource.clip = _bgmAudioClips[0];
                _bgmAudioSource.Play();
                StartCoroutine(CoPlayBGM());
                break;
        }
    }

    IEnumerator CoPlayBGM()
    {
        yield return new WaitForSeconds(1.0f);
        // Polls once a second. Early players (PLAY_COUNT under 10 and fewer than 5 game overs)
        // hear the same clip repeat. Otherwise play alternates between clip 0 and a random clip 1
        // to 3, since integer Random.Range excludes 4, so at least four clips are needed.
        if(!_bgmAudioSource.isPlaying)
        {
            if (PlayerPrefs.GetInt("PLAY_COUNT", 1) < 10 && _gameoverCount < 5)
            {
                _bgmAudioSource.Play();
            }
            else
            {
                if (_bgmAudioSource.clip == _bgmAudioClips[0])
                {
                    int _ran = Random.Range(1, 4);
                    _bgmAudioSource.clip = _bgmAudioClips[_ran];
                    _bgmAudioSource.Play();
                }
                else
                {
                    _bgmAudioSource.clip = _bgmAudioClips[0];
                    _bgmAudioSource.Play();
                }
            }
        }
        // Each poll starts the next one as a new coroutine and then ends, so the loop runs until
        // the object is deactivated or destroyed.
        StartCoroutine(CoPlayBGM());
    }

    public void PlayHoleCupSFX()
    {
        int _ran = Random.Range(0, _holeCupClips.Length);
        _sfxAudioSource.PlayOneShot(_holeCupClips[_ran]);
    }

    public void PlaySFX(E.SFXTYPE type)
    {
        // The enum's integer value indexes the clip array, so the array order must follow
        // E.SFXTYPE.
        _sfxAudioSource.PlayOneShot(_sfxAudioClips[(int)type]);
    }

    public void StopExtra()
    {
        _extraAudioSource.Stop();
        _extraAudioSource.clip = null;
    }

    public void OnApplicationPause(bool _pauseStatus)
    {
        if (!_pauseStatus)
        {
            
            // On resume every pending local notification is cancelled.
            DradaVan.LocalNotification.CancelAllLocalNotifications();
        }
        else
        {
            // The gift time is stored as year:month:day:hour:minute:second, and a missing or
            // non-numeric part makes int.Parse throw.
            _date = GLManager.saveDataTableList[(int)E.SAVEDATATYPE.GIFTTIME]["saveValue"].ToString().Split(':');
            _curTime = System.DateTime.Now;
            _giftTime = new System.DateTime(int.Parse(_date[0]), int.Parse(_date[1]), int.Parse(_date[2]), int.Parse(_date[3]), int.Parse(_date[4]), int.Parse(_date[5]));
            _compareTime = _giftTime - _curTime;
            double _seconds = _compareTime.TotalSeconds;

            // Only gifts at least an hour away are notified. A gift hour of 22 or later moves to
            // 9:00 the next day, and one before 9 moves to 9:00 the same day, so 23:30 becomes
            // 09:00 the next day. The cast to int drops fractional seconds.
            if (_seconds >= 3600.0f)
            {

                if (_giftTime.Hour >= 22)
                {
                    _giftTime = _giftTime.AddDays(1);
                    _giftTime = new System.DateTime(_giftTime.Year, _giftTime.Month, _giftTime.Day, 9, 0, 0);
                    _compareTime = _giftTime - _curTime;
                    _seconds = _compareTime.TotalSeconds;
                }
                else if (_giftTime.Hour < 9)
                {
                    _giftTime = new System.DateTime(_giftTime.Year, _giftTime.Month, _giftTime.Day, 9, 0, 0);
                    _compareTime = _giftTime - _curTime;
                    _seconds = _compareTime.TotalSeconds;
                }

                LocalNotification.ScheduleLocalNotification("Lonely One", "Free gift has arrived!", (int)_seconds);
            }
        }
    }

    public void KeepTexture(Texture2D _texture, float _width, float _height)
    {
        
            // The texture reference is kept as given, together with its size.
            _snapshotTexture = _texture;
            _snapshotWidth = _width;
            _snapshotHeight = _height;
    }
}
