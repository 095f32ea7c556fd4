/*
 * Wraps one AudioSource for a BGM, SE or one-shot sound. Create builds the object under
 * SoundPlayer.Root, through ObjectManager unless it is persistent. playState records intent, and
 * Update treats a source that stops while in Play as finished and calls Stop. Stop fires OnStopped
 * and destroys objects that are not persistent. The output volume is the base volume times
 * SoundPlayer's BGM or SE volume.
 */
using UnityEngine;

public class SoundObject : MonoBehaviour
{
    public enum PlayState
    {
        Stop,
        Play,
        Pause
    }
    public enum SoundType
    {
        Bgm, Se, OneShot, Unknown
    }
    SoundType soundType = SoundType.Unknown;//生成時に、必ず指定する!!!
    float volume = 1.0f;
    /// <summary>
    /// セットした基本ボリューム
    /// </summary>
    public float BasicVolume { get { return volume; } }
    float duration = 1.0f;
    bool dontDestroy = false;
    PlayState playState = PlayState.Stop;
    System.Action callback;

    public static SoundObject Create(SoundObject.SoundType type, bool dontdestroy, int priority = 128)
    {
        string name = string.Empty;
        // Unknown gets an empty object name.
        switch (type)
        {
            case SoundObject.SoundType.Bgm:
                name = "BGM";
                break;
            case SoundObject.SoundType.Se:
                name = "SE";
                break;
            case SoundObject.SoundType.OneShot:
                name = "ONESHOT";
                break;
        }
        GameObject obj = null;
        if (dontdestroy)
        {
            obj = new GameObject(name);
            obj.transform.parent = SoundPlayer.Root;
            obj.transform.localPosition = Vector3.zero;
        }
        else
        {
            obj = ObjectManager.Create(name, SoundPlayer.Root);
        }

        AudioSource source = obj.AddComponent<AudioSource>();
        source.playOnAwake = false;
        // Out-of-range priorities are clamped into 0–256.
        source.priority = Mathf.Clamp(priority, 0, 256);

        SoundObject result = obj.AddComponent<SoundObject>();
        result.soundType = type;
        result.volume = 1.0f;
        result.dontDestroy = dontdestroy;
        result.playState = SoundObject.PlayState.Stop;
        result.OnStopped = null; //アタッチする前に準備しているかもしれないので
        result.UpdateVolume();
        return result;
    }

    #region public_Utility

    public bool IsType(SoundObject.SoundType type) { return type == soundType; }

    #endregion // public_Utility

    #region private_functions

    /// <summary>
    /// On return from pause, a source still playing is stopped, restarted and seeked back to its
    /// saved time.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        applicationPause = pause;
        if (!pause)
        {
            if (audio.isPlaying)
            {
                float time = audio.time;
                audio.Stop();
                audio.Play();
                audio.time = time;
            }
        }
    }

    bool applicationPause = false;
    void Update()
    {
        // While the application is paused, no end-of-sound check runs.
        if (applicationPause)
        {
            return;//なーんにもしない
        }

        if (playState != PlayState.Play) { return; }

        if (audio == null || audio.clip == null) { return; }

        // A sound in Play whose source has stopped has ended, so it goes through Stop, which may
        // destroy this object.
        if (!audio.isPlaying)
        {
            Stop();
        }
    }

    #endregion // private_functions

    //======================================//
    //					                    //
    //       AudioSource Callee Function    //
    //					                    //
    //======================================//
    //再生
    public void Play()
    {
        // Reapplies the full volume, which undoes any fade already in progress.
        UpdateVolume();
        playState = PlayState.Play;
        audio.Play();
    }
    //一時停止
    public void Pause()
    {
        playState = PlayState.Pause;
        audio.Pause();
    }
    //再開
    public void Continue()
    {
        // Has an effect only when paused.
        if (playState == SoundObject.PlayState.Pause)
        {
            Play();
        }
    }
    //停止
    public void Stop()
    {
        playState = PlayState.Stop;
        audio.Stop();
        // OnStopped runs before a non-persistent object is destroyed.
        if (OnStopped != null)
        {
            OnStopped();
        }
        // Cancels a running fade by name.
        StopCoroutine("FadeOutController");
        if( dontDestroy == false )
        {
            ObjectManager.Destroy(this.gameObject);
        }
    }
    //ボリューム変動 引数は:長さ、コールバック
    public void FadeOut(float duration, System.Action callback = null)
    {
        this.duration = duration;
        this.callback = callback;
        StartCoroutine("FadeOutController");
    }
    /// <summary>
    /// Lowers the volume linearly and advances time only while the source plays. Example: start
    /// 0.8, duration 2, after 0.5 s gives 0.8 × 1.5 / 2 = 0.6. A duration of zero or less skips the
    /// loop and stops at once; the callback runs before Stop.
    /// </summary>
    private System.Collections.IEnumerator FadeOutController()
    {
        float elapsedTime = 0f;
        float firstVolume = audio.volume;

        while (duration > elapsedTime)
        {
            if (audio.isPlaying)
            {
                elapsedTime += SoundPlayer.RealDeltaTime;
                audio.volume = Mathf.Clamp01(firstVolume * (duration - elapsedTime) / duration);
            }
            yield return 0;
        }
        if (callback != null)
        {
            callback();
        }
        Stop();
    }
    //オーディオ設定
    public void SetVolume(float volume)
    {
        this.volume = volume;
        UpdateVolume();
    }

    public void UpdateVolume()//トータルボリュームを入力された基本ボリュームから更新
    {
        // Only Bgm uses the BGM volume; Se, OneShot and Unknown all use the SE volume.
        if ( soundType == SoundType.Bgm )
        {
            audio.volume = volume * SoundPlayer.BgmVolume;
        }
        else
        {
            audio.volume = volume * SoundPlayer.SeVolume;
        }
    }
    /// <summary>
    /// Called from Stop each time it runs.
    /// </summary>
    public System.Action OnStopped;
};
