/*
 * Builds and owns the 10×10 grid of tiles. Create instantiates and positions the map prefab once
 * and makes each Tiled once. Every Create call reloads each tile's data from the level data and
 * creates its blocker, so Init must run first. GetTiled finds tiles, CheckEnd reports whether any
 * two adjacent blockers share an id, and OnDestroy destroys the blocker objects.
 */
using UnityEngine;
using System;
using System.Text;

public class TiledMap
{
    public const int ROWS = 10;
    public const int COLS = 10;

    private TiledMapMono m_MapMono;
    private GameObject m_GameObject;
    private StringBuilder m_Strbuilder;
    private LevelData m_LevelData;

    /// <summary>
    /// One slot per cell, ROWS * COLS = 100, indexed row * COLS + col.
    /// </summary>
    private Tiled[] m_TiledArray;
    public Tiled[] TiledArray => m_TiledArray;

    public Vector3 Position => m_GameObject.transform.position;

    public GameObject BlockersRoot => m_MapMono.Blockers;

    public TiledMap()
    {
        m_Strbuilder = new StringBuilder();
    }

    public void Init(LevelData levelData)
    {
        m_LevelData = levelData;
    }

    public void Create()
    {
        if (m_GameObject == null)
        {
            m_GameObject = GameObject.Instantiate(ResourceManager.Instance.LoadAsset<GameObject>(GlobalResPath.TiledMapPath));
            m_MapMono = m_GameObject.GetComponent<TiledMapMono>();
            var x = -4.68f;
            // TopOffset lowers the map by a hundredth per unit: TopOffset 100 gives y = 3.12 - 1 =
            // 2.12.
            var y = 3.12f - User.Instance.TopOffset * 0.01f;
            m_GameObject.transform.position = new Vector3(x, y, 0);
            m_GameObject.SetActive(true);
            
            m_MapMono.MapBackGround.transform.localPosition = new Vector3(4.68f, -4.68f, 0);
        }

        if (m_TiledArray == null)
        {
            m_TiledArray = new Tiled[ROWS * COLS];
        }

        var guid = 0;
        for (var row = 0; row < ROWS; row++)
        {
            for (var col = 0; col < COLS; col++)
            {
                // Row-major index: row 2, col 3 gives guid 23.
                guid = row * COLS + col;
                // Tiles are made only on the first Create; later calls reuse them and only reload
                // data and blockers.
                if (m_TiledArray[guid] == null)
                {
                    m_TiledArray[guid] = new Tiled();
                   
                    m_Strbuilder.Clear();
                    m_Strbuilder.Append("tiled_");
                    // Names use 1-based numbers, so row 0, col 0 is named "tiled_1_1".
                    m_Strbuilder.Append((row + 1).ToString());
                    m_Strbuilder.Append("_");
                    m_Strbuilder.Append((col + 1).ToString());
                    m_TiledArray[guid].Create(guid, this, m_MapMono.Tileds, row, col, m_Strbuilder.ToString());
                }

                var id = m_LevelData.GetTiledData(guid);
                m_TiledArray[guid].InitData(id);
                m_TiledArray[guid].CreateBlocker();
            }
        }
    }

    public Tiled GetTiled(int row, int col)
    {
        // Coordinates off the grid, such as (-1, 0) or (3, 10), give null.
        if (row < 0 || row >= ROWS || col < 0 || col >= COLS)
        {
            return null;
        }

        return m_TiledArray[row * COLS + col];
    }

    /// <summary>
    /// Searches linearly by Guid instead of computing the index; returns null when no tile matches.
    /// </summary>
    public Tiled GetTiled(int guid)
    {
        for (var i = 0; i < m_TiledArray.Length; i++)
        {
            if (m_TiledArray[i].Guid == guid)
            {
                return m_TiledArray[i];
            }
        }

        return null;
    }

    public int CheckEnd()
    {
        // Scans in index order and returns the first tile with a matching neighbour, so the result
        // is the lowest qualifying guid.
        for (var i = 0; i < m_TiledArray.Length; i++)
        {
            var tiled = m_TiledArray[i];
            if (tiled == null || tiled.Blocker == null)
            {
                continue;
            }

            if (CheckSameBlockerId(tiled))
            {
                return tiled.Guid;
            }
        }

        return -1;
    }

    /// <summary>
    /// Only the four orthogonal neighbours are compared; diagonals never count.
    /// </summary>
    private bool CheckSameBlockerId(Tiled tiled)
    {
        var id = tiled.Blocker.ID;
        var cmpTop = tiled.GetNeighborTop();
        if (cmpTop != null && cmpTop.Blocker != null && cmpTop.Blocker.ID == id)
        {
            return true;
        }

        var cmpBottom = tiled.GetNeighborBottom();
        if (cmpBottom != null && cmpBottom.Blocker != null && cmpBottom.Blocker.ID == id)
        {
            return true;
        }

        var cmpLeft = tiled.GetNeighborLeft();
        if (cmpLeft != null && cmpLeft.Blocker != null && cmpLeft.Blocker.ID == id)
        {
            return true;
        }

        var cmpRight = tiled.GetNeighborRight();
        if (cmpRight != null && cmpRight.Blocker != null && cmpRight.Blocker.ID == id)
        {
            return true;
        }

        return false;
    }

    public void OnDestroy()
    {
        // Only tiles that hold a blocker are touched; the tiles and the map GameObject are left in
        // place.
        for (var i = 0; i < m_TiledArray.Length; i++)
        {
            if (m_TiledArray[i] != null && m_TiledArray[i].Blocker != null)
            {
                m_TiledArray[i].Blocker.OnDestroyObj();
            }
        }
    }
}
