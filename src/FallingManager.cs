/*
 * Moves blockers after removals, first by falling into emptied cells and then by shifting columns
 * left over emptied columns. Emptied tiles are queued through AddTiledCache, and OnStart from a
 * falling state starts the vertical pass. Tick advances every running animation and recycles the
 * finished ones. When none remain and CheckHorizontalFalling starts no column shift, Tick calls
 * Finish on the state. Tiles, animations and the empty-column list are kept between calls, and the
 * cache is reused for both passes.
 */
using UnityEngine;
using System.Collections.Generic;

public class FallingManager
{
    private static FallingManager m_Instance;
    public static FallingManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Debug.LogError("not new FallingManager");
                m_Instance = new FallingManager();
            }

            return m_Instance;
        }
    }

    private FSBase m_FSState;
    private List<FallingAnimation> m_FallingAnimaPools = new List<FallingAnimation>();
    /// <summary>
    /// Queue of tiles to process, unique by Guid: emptied cells in the vertical pass, and occupied
    /// tiles to shift in the column pass.
    /// </summary>
    private List<Tiled> m_CacheTileds = new List<Tiled>();
    /// <summary>
    /// Source tiles already given an animation in this pass, skipped by FindPrevBlockerTiled so no
    /// blocker moves twice.
    /// </summary>
    private List<Tiled> m_WaitFallingTileds = new List<Tiled>();
    /// <summary>
    /// Empty columns not yet closed; this list carries over between CheckHorizontalFalling calls.
    /// </summary>
    private List<int> m_EmptyCols = new List<int>();
    private List<FallingAnimation> m_FallingAnimas = new List<FallingAnimation>();
    private List<FallingAnimation> m_FinishQueue = new List<FallingAnimation>();
    private bool m_IsStart;
    /// <summary>
    /// Number of columns the current shift covers, passed to each animation; zero for the vertical
    /// pass.
    /// </summary>
    private int m_MoveTimes;

    public FallingManager()
    {
        m_Instance = this;
    }

    public void AddTiledCache(Tiled tiled)
    {
        if (tiled == null)
        {
            return;
        }

        PushTiledCache(tiled);
    }

    public void OnStart(FSBase fsState)
    {
        m_FSState = fsState;
        m_IsStart = true;
        m_MoveTimes = 0;
        TriggerFalling();
    }

    private void PushTiledCache(Tiled tiled)
    {
        for (var i = 0;  i < m_CacheTileds.Count; i++)
        {
            if (tiled.Guid == m_CacheTileds[i].Guid)
            {
                return;
            }
        }

        m_CacheTileds.Add(tiled);
    }

    private Tiled PopTiledCache()
    {
        if (m_CacheTileds.Count > 0)
        {
            var tiled = m_CacheTileds[0];
            m_CacheTileds.RemoveAt(0);
            return tiled;
        }

        return null;
    }

    /// <summary>
    /// Follows PrevTiled links recursively until it reaches a tile with a blocker that is not
    /// already moving this pass; returns null when the chain runs out.
    /// </summary>
    private Tiled FindPrevBlockerTiled(Tiled empty)
    {
        var cmpTiled = empty.PrevTiled;
        if (cmpTiled == null)
        {
            return null;
        }

        if (cmpTiled.Blocker != null && !m_WaitFallingTileds.Contains(cmpTiled))
        {
            return cmpTiled;
        }

        return FindPrevBlockerTiled(cmpTiled);
    }

    void TriggerFalling(bool moveCol = false)
    {
        m_WaitFallingTileds.Clear();
        // Loops until the cache is empty, including tiles pushed during the loop. Example: empty E
        // with blocker A before it: A animates into E, and A is queued because it will be empty.
        // Then FindPrevBlockerTiled(A) skips nothing new and finds the next blocker B, which
        // animates into A.
        for (var tiled = PopTiledCache(); tiled != null; tiled = PopTiledCache())
        {
            var cmp = !moveCol ? FindPrevBlockerTiled(tiled) : tiled;
            if (cmp != null)
            {
                var target = tiled;
                if (moveCol)
                {
                    // In the column pass each blocker moves to its left neighbour; a tile without
                    // one is skipped.
                    target = cmp.GetNeighborLeft();
                }
                
                if (target != null)
                {
                    m_WaitFallingTileds.Add(cmp);
                    var anima = PopFallingAnima();
                    anima.Start(cmp, target, moveCol, m_MoveTimes);
                    m_FallingAnimas.Add(anima);
                    if (!moveCol)
                    {
                        PushTiledCache(cmp);
                    }
                }
            }
        }
    }

    FallingAnimation PopFallingAnima()
    {
        if (m_FallingAnimaPools.Count > 0)
        {
            var anima = m_FallingAnimaPools[0];
            m_FallingAnimaPools.RemoveAt(0);
            return anima;
        }

        return new FallingAnimation();
    }

    void PushFallingAnima(FallingAnimation anima)
    {
        if (anima == null || m_FallingAnimaPools.Contains(anima))
        {
            return;
        }

        m_FallingAnimaPools.Add(anima);
    }

    public void Tick()
    {
        if(!m_IsStart)
        {
            return;
        }

        // Finished animations are collected first and removed after the loop, so the list is not
        // changed while it is being walked.
        for (var i = 0; i < m_FallingAnimas.Count; i++)
        {
            m_FallingAnimas[i].Tick();
            if (m_FallingAnimas[i].IsFinish())
            {
                m_FinishQueue.Add(m_FallingAnimas[i]);
            }
        }

        for (var i = 0; i < m_FinishQueue.Count; i++)
        {
            m_FallingAnimas.Remove(m_FinishQueue[i]);
            PushFallingAnima(m_FinishQueue[i]);
        }

        m_FinishQueue.Clear();

        // Finish waits while CheckHorizontalFalling starts a column shift and returns true; the
        // next ticks then run those animations.
        if (m_FallingAnimas.Count == 0 && !CheckHorizontalFalling())
        {
            m_IsStart = false;
            m_FSState.Finish();
        }
    }

    private bool CheckHorizontalFalling()
    {
        var colArray = LevelManager.Instance.DestroyCols;
        if (colArray.Count == 0 && m_EmptyCols.Count == 0)
        {
            return false;
        }

        var tiledArray = LevelManager.Instance.Map.TiledArray;
        if (colArray.Count > 0)
        {
            // A destroyed column counts as empty only if no tile in it still holds a blocker.
            m_EmptyCols.Clear();

            for (var col = 0; col < colArray.Count; col++)
            {
                var isEmpty = true;
                for (var i = 0; i < tiledArray.Length; i++)
                {
                    if (tiledArray[i].Col == colArray[col] && tiledArray[i].Blocker != null)
                    {
                        isEmpty = false;
                        break;
                    }
                }

                if (isEmpty)
                {
                    m_EmptyCols.Add(colArray[col]);
                }
            }

            // Cleared so the same destroyed columns are not examined again on later calls.
            LevelManager.Instance.DestroyCols.Clear();
            if (m_EmptyCols.Count == 0)
            {
                return false;
            }
        }

        m_MoveTimes = 0;
        var lastIndex = m_EmptyCols.Count - 1;
        // After sorting, the loop removes the rightmost run of adjacent empty columns. Example
        // {2,5,6}: the scan starts at 7 and takes 6 then 5, so m_MoveTimes is 2; 2 is not 4, so it
        // stops. {2} is left for a later call, and beginCol stays 7.
        Utils.QuickSort(m_EmptyCols, 0, lastIndex);

        var prevEmptyCol = m_EmptyCols[lastIndex] + 1;
        var beginCol = prevEmptyCol;
        for (var i = lastIndex; i >= 0; i--)
        {
            if (prevEmptyCol - 1 != m_EmptyCols[i])
            {
                break;
            }

            prevEmptyCol = m_EmptyCols[i];
            m_MoveTimes++;
            m_EmptyCols.RemoveAt(i);
        }

        if (m_MoveTimes > 0)
        {
            // The cache is refilled with every occupied tile to the right of the run; each is
            // shifted left with m_MoveTimes.
            m_CacheTileds.Clear();
            for (var i = 0; i < tiledArray.Length; i++)
            {
                if (tiledArray[i].Col >= beginCol && tiledArray[i].Blocker != null)
                {
                    PushTiledCache(tiledArray[i]);
                }
            }

            if (m_CacheTileds.Count > 0)
            {
                TriggerFalling(true);
                return true;
            }
            else if (m_EmptyCols.Count > 0)
            {
                //尝试递归，向左移动一格
                return CheckHorizontalFalling();
            }
        }
        
        return false;
    }
}
