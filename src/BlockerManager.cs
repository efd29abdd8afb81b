/*
 * Pools Blocker objects and their GameObjects so board cells can reuse them instead of allocating
 * new ones. Build takes a pooled Blocker, or makes one if the pool is empty. It links the Blocker
 * to the tile, initialises it with the id and creates it on that tile. Both pools hand out from
 * the front and add at the back. When the prefab pool is empty, Pop instantiates ResourcePool's
 * block prefab. Returned GameObjects are parked inactive under a "BlockerPools" root made in the
 * constructor.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockerManager 
{
    private static BlockerManager m_Instance;

    public static BlockerManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Debug.LogError("not new BlockerManager");
            }

            return m_Instance;
        }
    }

    private List<Blocker> m_BlockerPool = new List<Blocker>();
    private List<GameObject> m_PrefabPool = new List<GameObject>();
    private GameObject m_BlockersPoolRoot;

    public BlockerManager()
    {
        m_Instance = this;
        m_BlockersPoolRoot = new GameObject("BlockerPools");
    }

    public Blocker Build(int id, Tiled tiled)
    {
        var blocker = PopBlocker();
        if (blocker == null)
        {
            blocker = new Blocker();
        }

        tiled.Blocker = blocker;
        blocker.Init(id);
        blocker.Create(tiled);
        return blocker;
    }

    private Blocker PopBlocker()
    {
        if (m_BlockerPool.Count > 0)
        {
            var blocker = m_BlockerPool[0];
            m_BlockerPool.RemoveAt(0);
            return blocker;
        }

        return null;
    }

    public void PushBlocker(Blocker blocker)
    {
        // Ignoring duplicates keeps one Blocker from being handed out twice, to two cells.
        if (blocker == null || m_BlockerPool.Contains(blocker))
        {
            return;
        }

        blocker.SetActive(false);
        m_BlockerPool.Add(blocker);
    }

    public GameObject PopBlockerPrefab()
    {
        if (m_PrefabPool.Count > 0)
        {
            var obj = m_PrefabPool[0];
            m_PrefabPool.RemoveAt(0);
            return obj;
        }

        return GameObject.Instantiate(ResourcePool.Instance.BlockPrefab);
    }

    public void PushBlockerPrefab(GameObject obj)
    {
        if (obj == null || m_PrefabPool.Contains(obj))
        {
            return;
        }

        // The false argument keeps local position, rotation and scale values as they are, rather
        // than preserving world placement.
        obj.transform.SetParent(m_BlockersPoolRoot.transform, false);
        obj.SetActive(false);
        m_PrefabPool.Add(obj);
    }
}
