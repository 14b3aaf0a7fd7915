/*
 * Plays named sound effects through one scene-wide instance. Start registers the component as the
 * static singleton and makes sure an AudioSource exists, and the static PlayAudio looks the clip
 * up in the skin settings and plays it on that source.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {
    private static AudioPlayer singleton;
    private AudioSource audioSource;

    void Start ()
    {
        singleton = this;

        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    public static void PlayAudio(string name, float volume = 1.0f)
    {
        AudioClip clip = StaticSettings.SkinSettings.GetAudioClip(name);
        // An unknown name plays nothing and logs nothing; the missing-player error is only reached
        // when a clip was found.
        if (clip != null)
        {
            if (singleton == null)
            {
                Debug.LogError("No AudioPlayer in scene! :(");
                return;
            }

            // Volume is set on the shared source, so it stays at this value until the next call
            // changes it.
            singleton.audioSource.volume = volume;

            singleton.audioSource.PlayOneShot(clip);
        }
    }
}
