/*
 * Plays background music and one-shot sounds from clips loaded out of Resources under Snd/. Clips
 * must first be registered by name through AddAudioClip or LoadSound; playback then looks them up
 * in clipDic and does nothing for unknown or empty names. Music and effects each use their own
 * AudioSource, so mute and volume apply per channel, and OnBGMRandomPlay restarts itself after
 * each track.
 */
using System.Collections;
using System;
using System.Collections.Generic;

using UnityEngine;

public class SoundManager: MonoBehaviour
{
    private static SoundManager mInstance = null;    
    /// <summary>
    /// Uses a SoundManager already in the scene, or builds one with an AudioListener. Either way
    /// it gets the two AudioSources that the static sources point at.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(SoundManager)) as SoundManager;

                if (!mInstance)
                {
                    GameObject container = new GameObject();
                    container.name = "SoundManager";
                    mInstance = container.AddComponent(typeof(SoundManager)) as SoundManager;
                    mInstance.gameObject.AddComponent(typeof(AudioListener));

                    DontDestroyOnLoad(mInstance);
                }

                // The two AudioSources are created here and nowhere else, so every member that
                // touches audioSourceBGM or audioSourceOneShot relies on Instance having been read
                // first; this also runs when an existing scene object was found.
                audioSourceBGM = mInstance.gameObject.AddComponent<AudioSource>();
                audioSourceOneShot = mInstance.gameObject.AddComponent<AudioSource>();  
            }
            return mInstance;
        }
    }

    /// <summary> 오디오 소스 </summary>
    public static AudioSource audioSourceBGM;
    public static AudioSource audioSourceOneShot;

    /// <summary> 사운드를 재생하기 위한 문자열 및 AudioClip Dictionary </summary> 
    public Dictionary<string, AudioClip> clipDic = new Dictionary<string, AudioClip>();
    /// <summary> 리소스 폴더 경로 </summary>
    private string PATH = "Snd/";

    #region AUDIO CONTROL
    private void Awake()
    {
    }

    public bool IsAudioClip( string _name )
    {
        return clipDic.ContainsKey(_name);
    }

    public void AddAudioClip( string _name )
    {
        if ( string.IsNullOrEmpty(_name) == true )
            return;

        if(clipDic.ContainsKey( _name ) == true)
        {
            return;
        }

        // Loads from Snd/ plus the name, e.g. "Dead" loads Snd/Dead; empty names, names already
        // registered and resources that fail to load are skipped without error.
        AudioClip clip = Resources.Load(PATH + _name, typeof(AudioClip)) as AudioClip;
        
        if( clip == null)
        {
            return;
        }

        clipDic.Add(_name, clip);
    }

    /// <summary> 배경음을 플레이 한다. </summary>
    public void OnBGM(string _name)
    {
        OnBGM(_name, 0);        
    }

    public void OnBGM(string _name, ulong _delay)
    {        
        OnBGM(_name, _delay, true);
    }

    /// <summary>
    /// The shorter overloads fill in a delay of 0 and looping on; the delay goes to
    /// AudioSource.Play(ulong), which counts it in samples.
    /// </summary>
    public void OnBGM(string _name, ulong _delay, bool _loop)
    {
        if( string.IsNullOrEmpty(_name) == true )
            return;

        AudioClip clip = null;

        if (clipDic.TryGetValue(_name, out clip) == false)
        {
            return;
        }

        OnPlay(audioSourceBGM, clip, _delay, _loop);
    }

    public void SetBGMPitch( float value )
    {
        audioSourceBGM.pitch = value;
    }

    /// <summary>
    /// Returns an empty string when no music clip has been assigned yet.
    /// </summary>
    public string GetBGMName()
    {
        if( audioSourceBGM.clip == null )
        {
            return string.Empty;
        }

        return audioSourceBGM.clip.name;
    }

    public void OnPlay(string _name)
    {
        OnPlay(_name, 0);
    }

    public void OnPlay(string _name, ulong _delay)
    {
        OnPlay(_name, _delay, true);
    }

    public void OnPlay(string _name, ulong _delay, bool _loop)
    {
        if (string.IsNullOrEmpty(_name) == true)
            return;

        AudioClip clip = null;

        if (clipDic.TryGetValue(_name, out clip) == false)
        {
            return;
        }
    }

    /// <summary>
    /// Setting loop and clip before Play replaces whatever the source was playing, since one source
    /// carries all music.
    /// </summary>
    private void OnPlay(AudioSource audioSource, AudioClip _clip, ulong _delay, bool _loop)
    {
        if (_clip == null)
            return;

        audioSource.loop = _loop;
        audioSource.clip = _clip;
        audioSource.Play(_delay);
    }

    public void OnPlayOneShot(string _name)
    {
        if (string.IsNullOrEmpty(_name) == true)
            return;

        AudioClip clip = null;

        if (clipDic.TryGetValue(_name, out clip) == false)
        {
            return;
        }

        audioSourceOneShot.PlayOneShot(clip);
    }

    /// <summary> 배경음을 정지한다. </summary>
    public void OnStopBGM()
    {
        audioSourceBGM.Stop();
    }

	public void OnStop()
    {
    }

    /// <summary> 리소스 폴더에서 사운드를 로드한다. </summary>
    public void LoadSound()
    {
        SoundManager.Instance.AddAudioClip("A_Stranger_Thing");
        SoundManager.Instance.AddAudioClip("Wild_Pogo");
        SoundManager.Instance.AddAudioClip("Santorini_2");
        SoundManager.Instance.AddAudioClip("Discus");
        SoundManager.Instance.AddAudioClip("Dead");        
    }

    /// <summary>
    /// Each call starts a new coroutine; the coroutine calls this again at the end of a track, so
    /// one call keeps music going until the object stops its coroutines.
    /// </summary>
    public void OnBGMRandomPlay(params string[] bgmNames)
    {
        StartCoroutine(CorBGMRandomPlay(bgmNames));
    }

    public IEnumerator CorBGMRandomPlay(string[] bgmNames)
    {
        // The int overload of Random.Range excludes the upper bound, so with three names the index
        // is 0, 1 or 2.
        int index = UnityEngine.Random.Range(0, bgmNames.Length);
        OnBGM(bgmNames[index], 0, false);

        // If the chosen name is not registered, OnBGM leaves the source's clip unchanged, so this
        // stops the chain only while no clip has ever been set.
        if(audioSourceBGM.clip == null)
            yield break;
        
        yield return new WaitForSeconds(audioSourceBGM.clip.length);

        OnBGMRandomPlay(bgmNames);
    }

    #endregion

    #region MUTE CONTROL

    /// <summary> 사운드 음소거 체크 </summary>
    public bool IsMute()
    {
        return false;
    }

    /// <summary> BGM 음소거인가 체크. </summary>
    public bool IsBGMMute()
    {
        return audioSourceBGM.mute;
    }

    /// <summary> 사운드 이펙트 음소거인가 체크. </summary>
    public bool IsSoundEffectMute()
    {
        return audioSourceOneShot.mute;
    }

    public void SetBGMVolume(float volume)
    {
        audioSourceBGM.volume = volume;
    }

    public void SetSoundVolume(float volume)
    {
        audioSourceOneShot.volume = volume;
    }
    
    public bool OnToggleSound()
    {
        // Both channels end with the same mute value, the opposite of the music's previous state,
        // even if effects were muted differently before.
        audioSourceOneShot.mute = !audioSourceBGM.mute;
        audioSourceBGM.mute = !audioSourceBGM.mute;
        return audioSourceBGM.mute;
    }

    public void SetBGMMute(bool isMute)
    {
        audioSourceBGM.mute = isMute;        
    }

    public void SetSoundMute(bool isMute)
    {
        audioSourceOneShot.mute = isMute;        
    }

    #endregion
}
