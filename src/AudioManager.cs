using MiveRix;
using UnityEngine;

/// <summary>
/// Plays sound effects on sources of its own and switches the audio listener together with the game
/// camera.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    [SerializeField] private AudioListener _audioListener;

    /// <summary>
    /// A pitch below 0 plays the clip at normal pitch. A one-shot source removes itself when the
    /// clip is over; a looping one is returned for the caller to stop and destroy.
    /// </summary>
    public AudioSource PlayEffect(AudioClip clip, float pitch = -1f, bool looping = false)
    {
        var source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.pitch = pitch < 0 ? 1f : pitch;
        source.loop = looping;
        source.Play();
        if (!looping)
        {
            Destroy(source, clip != null ? clip.length / source.pitch : 0f);
        }
        return source;
    }

    public void SetListenerActive(bool active)
    {
        _audioListener.enabled = active;
    }
}
