/*
 * Plays sound effects through one AudioSource on the shared instance. Awake creates one entry per
 * enum value whose resource path is "Sound/" plus the value's name; clips are loaded from
 * Resources on first play or all at once by PreLoadAll, then cached on the entry.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : SingletonMonoBehaviour<SoundPlayer>
{
    public enum AudioType
    {
        SECamera,
        SEBall,
        SEBound,
        SEHole,
        SEMonster1,
        SEMonster2,
        SEMonster3,
        SEMonster4,
        SEMonster5,
        SEMonster6,
        SEMonster7,
        SEMonster8,
        SEMonster9,
        SEMonster10,
        SEMonster11,
        SEMonster12,
        SEMonster13,
        SELaugh1,
        SELaugh2,
        SELaugh3,
        SELaugh4,
        SELaugh5,
        SELaugh6,
        SELaugh7,
    }

    private class AudioClipInfo
    {
        public string resourceName;
        public string name;
        public AudioClip clip;
        public AudioClipInfo(string resourceName, string name)
        {
            this.resourceName = resourceName;
            this.name = name;
        }
    }

    Dictionary<AudioType, AudioClipInfo> audioClips = new Dictionary<AudioType, AudioClipInfo>();
    [SerializeField]
    private AudioSource audioSource;

    public void Awake()
    {
        // Enum names must match files under Resources/Sound; for example SEBall loads
        // Sound/SEBall.
        foreach (AudioType type in Enum.GetValues(typeof(AudioType)))
        {
            audioClips.Add(type, new AudioClipInfo("Sound/" + type.ToString(), type.ToString()));
        }
        audioSource = GetComponent<AudioSource>();
    }

    public void PreLoadAll()
    {
        // Entries that already hold a clip are skipped, so repeated calls load nothing twice.
        audioClips.ToList().ForEach(kv =>
        {
            AudioClipInfo info = kv.Value;
            if (info.clip == null)
            {
                info.clip = (AudioClip)Resources.Load(info.resourceName);
            }
        });
    }

    public bool PlaySE(AudioType type)
    {
        // Returns false only for a type without an entry, such as an int cast outside the enum.
        if (!audioClips.ContainsKey(type))
        {
            return false;
        }
        AudioClipInfo info = audioClips[type];
        if (info.clip == null)
        {
            info.clip = (AudioClip)Resources.Load(info.resourceName);
        }
        // PlayOneShot lets overlapping effects share the one source.
        audioSource.PlayOneShot(info.clip);
        return true;
    }
}
