/*
 * Groups start and end Vector3 positions, an Action callback and a WaitFly float.
 */
using System;
using UnityEngine;
public struct CollectData
{
    public Vector3 StartPos;
    public Vector3 EndPos;
    public Action CallBack;
    public float WaitFly;
}
