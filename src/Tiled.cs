/*
 * Represents one cell of the grid at a row and column. It owns a root object positioned at
 * (col*WIDTH, -row*HEIGHT) with the tile prefab under it, and holds the block that sits on it.
 * Neighbour lookups go through the owning TiledMap by row and column, with row-1 above and row+1
 * below. InitData stores the level's value for the cell, and CreateBlocker turns that value into a
 * block id.
 */
using UnityEngine;

public class Tiled
{
    /// <summary>
    /// The grid spacing in world units, also used by the touch code to turn a tap into a row and
    /// column. Example: row 2, col 3 sits at (3.12, -2.08).
    /// </summary>
    public const float WIDTH = 1.04f;
    public const float HEIGHT = 1.04f;

    private GameObject m_TiledRoot;
    private GameObject m_Tiled;
    private TiledMono m_TiledMono;
    
    private int m_TiledData;
    private TiledMap m_TiledMap;
    private int m_Guid;
    private int m_Row;
    private int m_Col;
    private Blocker m_Blocker;

    public int Guid
    {
        get { return m_Guid; }
    }

    public int Row
    {
        get { return m_Row; }
    }

    public int Col
    {
        get { return m_Col; }
    }

    /// <summary>
    /// 格子下的方块
    /// </summary>
    public Blocker Blocker
    {
        get { return m_Blocker; }
        set { m_Blocker = value; }
    }

    /// <summary>
    /// 格子上面的格子
    /// </summary>
    public Tiled PrevTiled
    {
        get { return m_TiledMap.GetTiled(m_Row - 1, m_Col); }
    }

    /// <summary>
    /// 格子下面的格子
    /// </summary>
    public Tiled NextTiled
    {
        get { return m_TiledMap.GetTiled(m_Row + 1, m_Col); }
    }

    public Vector3 LocalPosition
    {
        get { return m_TiledRoot.transform.localPosition; }
    }

    public Vector3 Position
    {
        get { return m_TiledRoot.transform.position; }
    }

    /// <summary>
    /// The root and the tile visual are built only once. Later calls update the guid, map, row and
    /// column but keep those objects.
    /// </summary>
    public void Create(int guid, TiledMap tiledMap, GameObject parent, int row, int col, string name)
    {
        m_Guid = guid;
        m_TiledMap = tiledMap;
        m_Row = row;
        m_Col = col;

        if (m_TiledRoot == null)
        {
            m_TiledRoot = new GameObject(name);
            m_TiledRoot.transform.SetParent(parent.transform, false);
            m_TiledRoot.transform.localPosition = new Vector2(col * WIDTH, -row * HEIGHT);
        }

        if (m_Tiled == null)
        {
            m_Tiled = GameObject.Instantiate(ResourcePool.Instance.TiledPrefab);
            m_Tiled.transform.SetParent(m_TiledRoot.transform, false);
            m_TiledMono = m_Tiled.GetComponent<TiledMono>();
        }
    }

    public void InitData(int tiledData)
    {
        m_TiledData = tiledData;
    }

    /// <summary>
    /// A stored value of 0 means no fixed block, so an id is drawn from LevelManager.RandomRange(1,
    /// 6). Any other value is used as the id as it is.
    /// </summary>
    public void CreateBlocker()
    {
        int id = m_TiledData;

        if (id == 0)
        {
            id = LevelManager.Instance.RandomRange(1, 6);
        }

        m_Blocker = BlockerManager.Instance.Build(id, this);
    }

    public Tiled GetNeighborTop()
    {
        return m_TiledMap.GetTiled(m_Row - 1, m_Col);
    }

    public Tiled GetNeighborBottom()
    {
        return m_TiledMap.GetTiled(m_Row + 1, m_Col);
    }

    public Tiled GetNeighborLeft()
    {
        return m_TiledMap.GetTiled(m_Row, m_Col - 1);
    }

    public Tiled GetNeighborRight()
    {
        return m_TiledMap.GetTiled(m_Row, m_Col + 1);
    }
}
