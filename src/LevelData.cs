/*
 * Holds a level's target and one int per map cell. An out-of-range index is logged and reads cell
 * 0 instead.
 */
using UnityEngine;

public class LevelData
{
    public int TargetCore;
    public int[] TiledDatas = new int[TiledMap.ROWS * TiledMap.COLS];

    public int GetTiledData(int idx)
    {
        if (idx < 0 || idx >= TiledDatas.Length)
        {
            Debug.LogError("GetTiledData error index:" + idx);
            idx = 0;
        }
        return TiledDatas[idx];
    }
}
