/*
 * Keeps a singleton pool of GameObjects keyed by asset path. Each path has a cached prefab in
 * m_ResPool and a list of idle instances in m_Pool. Pop reuses an idle instance or instantiates
 * the cached prefab, loading it on first use. Push deactivates an object and parks it under one
 * "ResPools" root, either at once or after a delay by running a coroutine on AppFacade. ReLoad
 * preloads the tile and block prefabs and the effect prefabs that blocks use.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcePool
{
    private static ResourcePool m_Instance;

    /// <summary>
    /// Getting the instance before anything has built a pool logs an error and then builds one, so
    /// callers always get a pool.
    /// </summary>
    public static ResourcePool Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Debug.LogError("not new ResourceManager");
                m_Instance = new ResourcePool();
            }
            return m_Instance;
        }
    }

    private GameObject m_Root;
    private Dictionary<string, List<GameObject>> m_Pool = new Dictionary<string, List<GameObject>>();
    private Dictionary<string, GameObject> m_ResPool = new Dictionary<string, GameObject>();

    private GameObject m_TiledPrefab;
    private GameObject m_BlockPrefab;

    public GameObject TiledPrefab
    {
        get { return m_TiledPrefab; }
    }

    public GameObject BlockPrefab
    {
        get { return m_BlockPrefab; }
    }
    
    /// <summary>
    /// The constructor registers itself as the instance, so a later `new` replaces the pool that
    /// Instance returns.
    /// </summary>
    public ResourcePool()
    {
        m_Instance = this;
        m_Root = new GameObject("ResPools");
    }

    /// <summary>
    /// Each prefab loads only when it is missing, so calling ReLoad again does not reload or
    /// duplicate cache entries.
    /// </summary>
    public void ReLoad()
    {
        if (m_TiledPrefab == null)
        {
            m_TiledPrefab = ResourceManager.Instance.LoadAsset<GameObject>(GlobalResPath.TiledPath);
        }

        if (m_BlockPrefab == null)
        {
            m_BlockPrefab = ResourceManager.Instance.LoadAsset<GameObject>(GlobalResPath.BlockPath);
        }

        GameObject prefab;
        string path = GlobalResPath.BlockDestroyPath;
        if (!m_ResPool.TryGetValue(path, out prefab))
        {
            prefab = ResourceManager.Instance.LoadAsset<GameObject>(path);
            m_ResPool.Add(path, prefab);
        }
        path = GlobalResPath.RedPacketPath;
        if (!m_ResPool.TryGetValue(path, out prefab))
        {
            prefab = ResourceManager.Instance.LoadAsset<GameObject>(path);
            m_ResPool.Add(path, prefab);
        }
        path = GlobalResPath.FlyCorePath;
        if (!m_ResPool.TryGetValue(path, out prefab))
        {
            prefab = ResourceManager.Instance.LoadAsset<GameObject>(path);
            m_ResPool.Add(path, prefab);
        }
        path = GlobalResPath.FlyCoinPath;
        if (!m_ResPool.TryGetValue(path, out prefab))
        {
            prefab = ResourceManager.Instance.LoadAsset<GameObject>(path);
            m_ResPool.Add(path, prefab);
        }
    }
    /// <summary>
    /// A reused object comes back inactive and parented under the pool root, so the caller must
    /// reparent it and call SetActive(true). Indices 0 onward are taken first, so the oldest idle
    /// object is reused first.
    /// </summary>
    public GameObject Pop(string name)
    {
        List<GameObject> list;
        if (m_Pool.TryGetValue(name, out list) && list.Count > 0)
        {
            GameObject obj = list[0];
            list.RemoveAt(0);
            return obj;
        }

        GameObject prefab;
        if (!m_ResPool.TryGetValue(name, out prefab))
        {
            prefab = ResourceManager.Instance.LoadAsset<GameObject>(name);
            m_ResPool.Add(name, prefab);
        }

        // A new instance is active and sits at the scene root until the caller moves it.
        return GameObject.Instantiate(prefab);
    }

    /// <summary>
    /// With a delay greater than 0, the object stays live in the scene until the delay ends. Blocks
    /// use this for a one-second destroy effect.
    /// </summary>
    public void Push(string name, GameObject obj, float delay = 0f)
    {
        List<GameObject> list;
        if (!m_Pool.TryGetValue(name, out list))
        {
            // The list is created on the first Push, even for a delayed one, so the coroutine
            // always adds to the list that Pop will read.
            list = new List<GameObject>();
            m_Pool.Add(name, list);
        }

        if (delay <= 0)
        {
            list.Add(obj);
            obj.transform.SetParent(m_Root.transform, false);
            obj.SetActive(false);
        }
        else
        {
            AppFacade.Instance.StartCoroutine(DelayRecycle(list, obj, delay));
        }
    }

    private System.Collections.IEnumerator DelayRecycle(List<GameObject> list, GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        list.Add(obj);
        obj.transform.SetParent(m_Root.transform, false);
        obj.SetActive(false);
    }
}
