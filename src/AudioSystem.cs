/*
 * Plays music and one-shot sound effects through two AudioSources set in the Inspector, reached
 * from anywhere through the static Instance.
 */
using UnityEngine;

/// <summary>
/// AudioSystem is a Singleton used for playing sounds
/// </summary>
public class AudioSystem : StaticInstance<AudioSystem>
{
    [SerializeField] private AudioSource _musicSource;
    [SerializeField] private AudioSource _soundsSource;

    public void PlayMusic(AudioClip clip)
    {
        _musicSource.clip = clip;
        _musicSource.Play();
    }

    public void PlaySound(AudioClip clip, Vector3 pos, float vol = 1.0f)
    {
        // Moving the one shared sound source places this clip at pos before the overload below
        // plays it.
        _soundsSource.transform.position = pos;

        PlaySound(clip, vol);
    }

    public void PlaySound(AudioClip clip, float vol = 1.0f)
    {
        _soundsSource.PlayOneShot(clip, vol);
    }
}
