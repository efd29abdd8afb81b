/*
 * Asset holding id, volume and clip entries, with volume limited to 0–5 in the Inspector.
 * GetAudioData scans the list in order and returns the first entry with a matching id, or null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AudioScriptableData
{
    public int id;
    [Range(0.0F, 5.0F)]
    public float Volume;
    public AudioClip Clip;
}

[CreateAssetMenu]
public class AudioScriptable : ScriptableObject
{
    public List<AudioScriptableData> AllAudioDatas = new List<AudioScriptableData>();

    public AudioScriptableData GetAudioData(int id)
    {
        for (int i = 0; i < AllAudioDatas.Count; ++i)
        {
            if (AllAudioDatas[i].id == id)
            {
                return AllAudioDatas[i];
            }
        }
        return null;
    }
}
