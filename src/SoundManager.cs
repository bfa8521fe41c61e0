/*
 * Plays music and sound effects through AudioSources. Awake adds sorcesCount pooled sources and
 * collects every AudioSource on this object, including the new ones. It also keeps one static
 * instance and applies the saved volume to those sources. PlaySingle and RandomEffect use a free
 * pooled source whose clip a coroutine clears after playback. SoundSlowmo and StopSoundEffect
 * change pitch on every collected source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public int sorcesCount;
    public AudioSource effectSound;
    public AudioSource effectSound2;
    public AudioSource music;
    public List<AudioSource> workingSorces;
    AudioSource[] AllSorces;
    SoundHelper SoundHelper;
    [SerializeField]
    private Transform player;
    public int Corutine = 0;

    public static SoundManager instance = null;
   
    
    /// <summary>
    /// Read from and written to SaveController on every access.
    /// </summary>
    public static float mainVolume
    {
        get { return SaveController.LoadVolume(); }
        set { SaveController.SaveVolume(value); }
    }
    private int musicIndex = 0;
    private float lowPitchRange = 1f;
    private float highPitchRange = 1.1f;

    void Awake()
    {
        workingSorces = new List<AudioSource>(sorcesCount);
        for (int i = 0; i < sorcesCount; i++)
        {
            var sorce = gameObject.AddComponent<AudioSource>();
            workingSorces.Add(sorce);
            workingSorces[i].playOnAwake = false;
        }
        // Collected after the pool is added, so the pooled sources get the volume and pitch
        // changes.
        AllSorces = GetComponents<AudioSource>();
        
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }
        this.SoundHelper = GetComponent<SoundHelper>();
        VolumeController(mainVolume);
        
    }

    /// <summary>
    /// Takes the first source that is not playing. If source 0 is busy while the last pooled source
    /// still holds a clip, the loop stops without trying the others. If no free source is found,
    /// the clip is not played.
    /// </summary>
    void PlayClipInWorkingSorces(AudioClip clip)
    {
        for (int i = 0; i < workingSorces.Count; i++)
        {
            if (!workingSorces[i].isPlaying)
            {
                
                StartCoroutine(PlayAndClear(workingSorces[i], clip));
                break;
            }

            if (workingSorces[workingSorces.Count - 1].clip != null)
            {
                break;
            }
        }
    }
    IEnumerator PlayAndClear(AudioSource sorce, AudioClip clip)
    {
        // Corutine counts running playbacks. The clip is cleared after its length in scaled time.
        Corutine += 1;
        sorce.clip = clip;
        sorce.Play();
        yield return new WaitForSeconds(clip.length);
        sorce.clip = null;
        Corutine -= 1;
    }

    public void VolumeController(float value)
    {

        mainVolume = value;

        for (int i = 0; i < AllSorces.Length; i++)
        {
            AllSorces[i].volume = mainVolume;
        }
    }

    public void PlaySingleInEffectSound(AudioClip clip, float pitch)
    {
        // The pitch is picked in two steps: first between 1 and 1.1, then between that value and
        // the given pitch. For example, 1.05 and a pitch of 1.5 give a value from 1.05 to 1.5.
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);
        effectSound.pitch = Random.Range(randomPitch, pitch);
        effectSound.clip = clip;
        effectSound.Play();
    }

    public void PlaySingleInEffectSound2(AudioClip clip)
    {
        effectSound2.clip = clip;
        effectSound2.Play();
    }

    public void PlaySingle(AudioClip clip)
    {
        PlayClipInWorkingSorces(clip);
    }

    public void RandomEffect(params AudioClip[] clips)
    {
        // The integer Random.Range excludes the upper bound, so every index from 0 to clips.Length
        // - 1 can be picked; an empty array fails on index 0.
        int randomIndex = Random.Range(0, clips.Length);
        PlayClipInWorkingSorces(clips[randomIndex]);
        
    }

    void AudioSorceVolume()
    {

    }

    /// <summary>
    /// Only assigns the clip; playback is not started here.
    /// </summary>
    public void SwitchMusick(AudioClip clip)
    {
        music.clip = clip;

    }

    public void SwitchMusick()
    {
        // The index advances before the read, so the first call picks Musics[1]. Nothing is
        // assigned without a SoundHelper on this object.
        musicIndex++;
        if (this.SoundHelper)
        {
            music.clip = this.SoundHelper.Musics[musicIndex];
        }
            
    }

    public void SoundSlowmo(float p)
    {
        for (int i = 0; i < AllSorces.Length; i++)
        {
            AllSorces[i].pitch = p;
        }
    }

    /// <summary>
    /// Pitch 0 silences every collected source, and the music source is then set back to pitch 1.
    /// </summary>
    public void StopSoundEffect()
    {
        for (int i = 0; i < AllSorces.Length; i++)
        {
            AllSorces[i].pitch = 0f;
            music.pitch = 1f;
        }
    }
}
