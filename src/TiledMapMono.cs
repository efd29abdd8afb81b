/*
 * Component that exposes the map prefab's tile, blocker and background child objects.
 */
using UnityEngine;

public class TiledMapMono :MonoBehaviour
{
    public GameObject Tileds;
    public GameObject Blockers;
    public GameObject MapBackGround;
}
