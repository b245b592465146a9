using UnityEngine;
using Utility;

/// <summary>
/// Plays the background music and the sounds, loaded as "name.wav" through the asset manager and kept
/// once loaded.
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    public AudioSource bgmSource;
    public AudioSource soundSource;

    public void PlayBGM(string name)
    {
        Load(name, (clip) =>
        {
            bgmSource.clip = clip;
            bgmSource.loop = true;
            bgmSource.Play();
        });
    }

    public void PlayAudion(string name)
    {
        Load(name, (clip) =>
        {
            soundSource.PlayOneShot(clip);
        });
    }

    private void Load(string name, System.Action<AudioClip> play)
    {
        LoadResourceTask task = AssetBundleLoadManager.Instance.AddAssetTask(name + ".wav", (asset, userData) =>
        {
            play(asset as AudioClip);
        });
        if (task != null)
        {
            task.multiPrefabInstances = true;
        }
        else
        {
            Debug.LogWarning("No sound: " + name);
        }
    }
}
