/*
 * Loads shared game assets: on each call it reloads the resource pool, and it loads the icon
 * table, audio table and level tables only while they are still unset. Each level table is parsed
 * and turned into a LevelData grid, and the grids are exposed through LevelDatas, which
 * LevelManager indexes to pick a layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager
{
    private static ResourceManager m_Instance;
    public static ResourceManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Debug.LogError("not new ResourceManager");
                m_Instance = new ResourceManager();
            }
            return ResourceManager.m_Instance;

        }
    }

    
    private List<LevelData> m_LevelDatas = new List<LevelData>();//关卡数据表

    public List<LevelData> LevelDatas
    {
        get { return m_LevelDatas; }
    }

    private IconScriptable m_IconScriptable;//图标动画

    public IconScriptable IconTableAsset
    {
        get { return m_IconScriptable; }
    }

    private AudioScriptable m_AudioScriptable;//音效表

    public AudioScriptable AudioScriptable
    {
        get { return m_AudioScriptable; }
    }

    private List<LevelDataTable> m_LevelDataTableAssets;//关卡地图信息

    public List<LevelDataTable> LevelDataTableAssets
    {
        get { return m_LevelDataTableAssets; }
    }

    public ResourceManager()
    {
        m_Instance = this;
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    public void LoadSomeRes()
    {
		ResourcePool.Instance.ReLoad();
        if (m_IconScriptable == null)
            m_IconScriptable = LoadAsset<IconScriptable>(GlobalResPath.IconsPath);
        if (m_AudioScriptable == null)
            m_AudioScriptable = LoadAsset<AudioScriptable>(GlobalResPath.AudiosPath);
        // The level tables and their grids are built only on the first call, so repeat calls don't
        // append duplicate layouts.
        if (m_LevelDataTableAssets == null)
        {
            m_LevelDataTableAssets = new List<LevelDataTable>();
            for (int i = 0; i < GlobalResPath.LevelDataTablePath.Length; i++)
            {
                var asset = LoadAsset<TextAsset>(GlobalResPath.LevelDataTablePath[i]);
                // A path that fails to load is skipped, so a LevelDatas index need not match a
                // path index.
                if (asset != null)
                {
                    LevelDataTable levelDataTable = new LevelDataTable();
                    levelDataTable.Load(asset.bytes);
                    m_LevelDataTableAssets.Add(levelDataTable);

                    LevelData data = new LevelData();

                    for (int row = 0; row < TiledMap.ROWS; row++)
                    {
                        for (int col = 0; col < TiledMap.COLS; col++)
                        {
                            // Grid index is row * COLS + col. Table row ids start at 1, so grid
                            // row 0 reads table row 1. A column at or past the table's ten
                            // columns, or a missing row, gives 0.
                            int index = row * TiledMap.COLS + col;
                            data.TiledDatas[index] = levelDataTable.LookUpBlockerID(row+1, col);
                        }
                    }
                    m_LevelDatas.Add(data);
                }
            }

            
        }
        
    }

    /// <summary>
    /// 加载asset
    /// </summary>
    /// <param name="resPath">资源路径</param>
    /// <returns></returns>
    public T LoadAsset<T>(string resPath) where T : UnityEngine.Object
    {
        // Resources.Load returns null when no asset of type T exists at the path.
        return Resources.Load<T>(resPath);
    }
}
