/*
 * Component that forwards an audio clip to the shared AudioManager so it is played as an effect.
 */
using UnityEngine;

public class PlayAudioEffect : MonoBehaviour
{
    public void PlayEffect(AudioClip clip)
    {
        AudioManager.Instance.PlayEffect(clip, -1f, false);
    }
}
