using UnityEngine;

/// <summary>
/// Plays the sound effects by clip name through one AudioSource.
/// </summary>
public class Sounder : MonoBehaviour
{
    public static Sounder Instance;
    public AudioSource source;
    public AudioClip[] clips;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Plays the clip of that name once; an empty or unknown name plays nothing.
    /// </summary>
    public void Play(string clipName)
    {
        if (string.IsNullOrEmpty(clipName))
        {
            return;
        }
        foreach (var clip in clips)
        {
            if (clip != null && clip.name == clipName)
            {
                source.PlayOneShot(clip);
                return;
            }
        }
    }
}
