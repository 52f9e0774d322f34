/*
 * Plays sound effects and music through one shared scene instance, reached by static methods that
 * return -1, false or null when there is no instance. Each effect plays on a pooled GameObject
 * with its own AudioSource: playingSounds holds the pool, and an idle object is reused before a
 * new one is made. The AudioSource instance ID returned by Play is the key into
 * idToSoundInstances, which GetSource(int) and Stop(int) use. Stopping an effect destroys its
 * object and drops it from both collections. Music uses a separate single object held in
 * playingMusic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    private static AudioPlayer instance;
    public AudioClip[] sounds;
    public AudioClip[] music;
    Dictionary<Sound, AudioClip> soundTypes = new Dictionary<Sound, AudioClip>();
    List<GameObject> playingSounds = new List<GameObject>();
    Dictionary<int, AudioSource> idToSoundInstances = new Dictionary<int, AudioSource>();
    private GameObject playingMusic;

    /// <summary>
    /// The first AudioPlayer to start becomes the shared instance; a later one destroys its own
    /// GameObject while that instance still exists.
    /// </summary>
    void Start()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        InitSoundTypes();
    }

    /// <summary>
    /// Maps each array index to an enum value, so sounds must be ordered like Sound's values: index
    /// 2 becomes (Sound)2. Empty slots are skipped and leave that Sound without a clip.
    /// </summary>
    private void InitSoundTypes()
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i] != null)
                soundTypes.Add((Sound)i, sounds[i]);
        }
    }

    private AudioClip GetSoundClip(Sound soundType)
    {
        foreach (var type in soundTypes)
        {
            if (type.Key == soundType)
                return type.Value;
        }

        return null;
    }

    /// <summary>
    /// Returns the AudioSource instance ID to pass to GetSource(int) or Stop(int). Returns -1 if
    /// there is no instance or no clip is set for the sound.
    /// </summary>
    public static int Play(Sound sound, bool looping = false, float volume = 1.0f, float pitch = 1.0f)
    {
        if (instance != null)
        {
            return instance.PlayPrivate(sound, AudioGroup.Level, looping, volume, pitch);
        }
        else
            return -1;
    }

    public static bool IsPlaying(Sound sound)
    {
        bool result = false;
        if (instance != null)
        {
            result = instance.IsPlayingPrivate(sound);
        }

        return result;
    }

    /// <summary>
    /// inst picks among the currently playing sources of this sound in pool order, counting from 0.
    /// </summary>
    public static AudioSource GetSource(Sound sound, int inst = 0)
    {
        if (instance != null)
        {
            return instance.GetSourcePrivate(sound, inst);
        }

        return null;
    }

    public static AudioSource GetSource(int id)
    {
        if (instance != null)
        {
            if (instance.idToSoundInstances.ContainsKey(id))
                return instance.idToSoundInstances[id];
        }

        return null;
    }

    /// <summary>
    /// A numInstance of 0 or less stops every source holding this sound's clip; a positive value
    /// stops at most that many.
    /// </summary>
    public static void Stop(Sound sound, int numInstance = 0)
    {
        if (instance != null)
        {
            instance.StopPrivate(sound, numInstance);           
        }
    }

    public static void Stop(int id)
    {
        if (instance != null)
        {
            instance.StopPrivate(id);
        }
    }

    private int PlayPrivate(Sound sound, AudioGroup group, bool looping, float volume, float pitch)
    {
        int id = -1;
        AudioSource src = SetupAudioSource(out id, sound, group, looping, volume, pitch);

        if (src)
            src.Play();

        return id;
    }

    /// <summary>
    /// Any existing music object is destroyed and nulled first, so GetOrCreateMusicGameObject
    /// always builds a new one here.
    /// </summary>
    private void PlayPrivate(AudioClip musicClip, bool looping, float volume = 1.0f)
    {
        if (playingMusic != null)
            StopMusicPrivate();

        if (!musicClip)
        {
            Debug.LogWarning("Music not set");
            return;
        }

        GameObject musicObj = GetOrCreateMusicGameObject();
        musicObj.GetComponent<AudioSource>().clip = musicClip;
        musicObj.GetComponent<AudioSource>().loop = looping;
        musicObj.GetComponent<AudioSource>().volume = volume;
        musicObj.GetComponent<AudioSource>().Play();

        playingMusic = musicObj;
    }

    /// <summary>
    /// id is set before the early return so that callers get -1 when the clip is missing. Pooled
    /// objects are reused, so a later sound on the same object gets the same instance ID and
    /// replaces the map entry.
    /// </summary>
    private AudioSource SetupAudioSource(out int id, Sound soundType, AudioGroup group, bool looping, float volume, float pitch)
    {
        id = -1;

        var clip = GetSoundClip(soundType);
        if (!clip)
        {
            Debug.LogWarning("Sound not set for " + soundType.ToString());
            return null;
        }

        GameObject soundObj = GetOrCreateSoundGameObject();
        var src = soundObj.GetComponent<AudioSource>();

        src.clip = clip;
        src.loop = looping;
        src.volume = volume;
        src.pitch = pitch;

        id = src.GetInstanceID();
        idToSoundInstances[src.GetInstanceID()] = src;


        return src;
    }

    private void PauseMusicPrivate()
    {
        if (playingMusic != null)
            playingMusic.GetComponent<AudioSource>().Pause();
    }

    private void StopPrivate(Sound soundType, int numInstances)
    {
        int stopped = 0;
        int index = 0;
        // index advances only when nothing is removed, because RemoveAt shifts the next element
        // into the current slot. Null entries are pruned along the way.
        while(index < playingSounds.Count)
        {
            var obj = playingSounds[index];

            if (obj == null)
            {
                playingSounds.RemoveAt(index);
            }
            else if (obj.GetComponent<AudioSource>().clip == GetSoundClip(soundType))
            {
                obj.GetComponent<AudioSource>().Stop();
                idToSoundInstances.Remove(obj.GetComponent<AudioSource>().GetInstanceID());
                playingSounds.RemoveAt(index);
                Destroy(obj);
                ++stopped;

                if (numInstances > 0 && stopped >= numInstances)
                    break;
            }
            else
            {
                index++;
            }
        }


    }

    private void StopPrivate(int id)
    {
        if (!idToSoundInstances.ContainsKey(id))
            return;

        var src = idToSoundInstances[id];
        // This object is destroyed instead of being returned to the pool, so it is dropped from
        // playingSounds and from the id map.
        if (playingSounds.Contains(src.gameObject))
            playingSounds.Remove(src.gameObject);
        src.Stop();
        idToSoundInstances.Remove(src.GetInstanceID());
        Destroy(src.gameObject);
    }

    private AudioSource GetSourcePrivate(Sound sound, int instance)
    {
        int curInstance = 0;
        for(int i = 0; i < playingSounds.Count; i++)
        {
            var soundObj = playingSounds[i];
            if (!soundObj)
                continue;

            var soundSrc = soundObj.GetComponent<AudioSource>();
            // Only sources that are still playing count toward instance; finished ones waiting in
            // the pool are skipped. Example: with three sources of this clip where the middle one
            // has finished, instance 1 returns the third.
            if(soundSrc.clip == GetSoundClip(sound) && soundSrc.isPlaying)
            {
                if (curInstance == instance)
                    return soundSrc;

                curInstance++;
            }
        }

        return null;
    }

    private bool IsPlayingPrivate(Sound soundType)
    {
        for (int i = 0; i < playingSounds.Count; i++)
        {
            var sound = playingSounds[i];

            if (sound != null)
            {
                if (sound.GetComponent<AudioSource>().clip == GetSoundClip(soundType))
                {
                    return sound.GetComponent<AudioSource>().isPlaying;
                }
            }
        }

        return false;
    }

    private void StopMusicPrivate()
    {
        if (playingMusic)
            Destroy(playingMusic);
        playingMusic = null;
    }

    /// <summary>
    /// Reuses playingMusic if it still exists and stops it first. Otherwise it builds a new Music
    /// object with one AudioSource at this player's position.
    /// </summary>
    private GameObject GetOrCreateMusicGameObject()
    {
        GameObject obj;
        if (!playingMusic)
        {
            obj = new GameObject();
            obj.name = "Music";
            obj.transform.position = this.transform.position;
            obj.AddComponent<AudioSource>();
        }
        else
        {
            obj = playingMusic;
        }

        if (obj.GetComponent<AudioSource>().isPlaying)
            obj.GetComponent<AudioSource>().Stop();
        return obj;
    }

    /// <summary>
    /// An idle pooled object is reused before a new one is made. New objects are 2D (spatialBlend
    /// 0) and survive scene loads through DontDestroyOnLoad.
    /// </summary>
    private GameObject GetOrCreateSoundGameObject()
    {
        GameObject obj;
        for(int i = 0; i < playingSounds.Count; i++)
        {
            obj = playingSounds[i];

            if (obj != null && !obj.GetComponent<AudioSource>().isPlaying)
                return obj;
        }

        obj = new GameObject();
        obj.name = "SoundEffect";
        obj.transform.position = this.transform.position;
        obj.AddComponent<AudioSource>();
        obj.GetComponent<AudioSource>().spatialBlend = 0.0f;
        GameObject.DontDestroyOnLoad(obj);
        playingSounds.Add(obj);
        return obj;
    }
}
