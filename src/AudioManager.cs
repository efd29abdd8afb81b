/*
 * Plays one-shot sound effects on two audio sources: one for blocker destruction and one for core
 * sounds. Each play looks up the clip and volume by sound id in the resource manager's audio
 * table. The constructor registers the single instance, and Init must hand over both sources
 * before any play call. Instance does not create an object; it logs an error and returns null if
 * none was constructed.
 */
using UnityEngine;

public class AudioManager 
{
    private static AudioManager m_Instance;

    public static AudioManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Debug.LogError("not new AudioManager");
            }

            return m_Instance;
        }
    }

    private AudioSource m_DestroySound;
    private AudioSource m_CoreSound;

    public AudioManager()
    {
        m_Instance = this;
    }

    public void Init(AudioSource destroySound, AudioSource coreSound)
    {
        m_DestroySound = destroySound;
        m_CoreSound = coreSound;
    }

    /// <summary>
    /// Returns silently when the id has no entry or the entry has no clip.
    /// </summary>
    public void PlayDestroySound(ENSound id)
    {
        var audioData = ResourceManager.Instance.AudioScriptable.GetAudioData((int)id);
        if (audioData == null || audioData.Clip == null)
        {
            return;
        }

        m_DestroySound.clip = audioData.Clip;
        m_DestroySound.loop = false;
        // PlayOneShot layers the clip at the given volume scale without cutting off sounds already
        // playing on this source.
        m_DestroySound.PlayOneShot(audioData.Clip, audioData.Volume);
    }

    public void PlayCoreSound(ENSound id)
    {
        var audioData = ResourceManager.Instance.AudioScriptable.GetAudioData((int)id);
        if (audioData == null || audioData.Clip == null)
        {
            return;
        }

        m_CoreSound.clip = audioData.Clip;
        m_CoreSound.loop = false;
        m_CoreSound.PlayOneShot(audioData.Clip, audioData.Volume);
    }
}
