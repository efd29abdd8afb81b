/*
 * Icon table asset of id and sprite pairs. GetIcon returns the first sprite whose id matches, or
 * null; FlyAnimation and FlyCoins assign the result straight to their renderers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class IconScriptableData
{
    public int id;
    public Sprite icon;
}

[CreateAssetMenu]
public class IconScriptable : ScriptableObject
{
    public List<IconScriptableData> data = new List<IconScriptableData>();

    public Sprite GetIcon(int id)
    {
        for (int i = 0; i < data.Count; ++i)
        {
            if (data[i].id == id)
            {
                return data[i].icon;
            }
        }
        return null;
    }
}
