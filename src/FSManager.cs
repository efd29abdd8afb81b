/*
 * Runs the chain of steps that follows a move: destroy blockers, falling, then an end check. The
 * end check either starts the game-end state or finishes and restarts match tips. Start stores the
 * first step and dispatches it. Each step handler creates its state and stores the following step
 * before calling Start. A later CheckNextState call recycles the current state and dispatches the
 * stored step. State objects are pooled per type and reset when reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSManager
{
    private static FSManager m_Instance;
    
    public static FSManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
// Unlike AudioManager, this creates a fresh manager after logging.
Debug.LogError("not new FSManager");
                m_Instance = new FSManager();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Finished states keyed by their own StateType; CreateState draws from here before allocating.
    /// </summary>
    private Dictionary<FSStateType, List<FSBase>> m_StatePools = new Dictionary<FSStateType, List<FSBase>>();
    /// <summary>
    /// Holds the next step to run, not the running one: none means idle and FSFinish means the
    /// game-end chain has ended.
    /// </summary>
    private FSStateType m_FinishStateType;
    private FSBase m_CurState;
    private bool m_isReconnection;
    public bool IsReconnection
    {
        get
        {
            return m_isReconnection;
        }
        set
        {
            m_isReconnection = value;
        }
    }

    public FSManager()
    {
        m_Instance = this;
    }

    public void Init()
    {
        m_FinishStateType = FSStateType.none;
    }

    public void Start(FSStateType stateType)
    {
        m_FinishStateType = stateType;
        SwitchFinishState();
    }

    void SwitchFinishState()
    {
        // Other values such as none and FSFinish fall through and do nothing.
        switch (m_FinishStateType)
        {
            case FSStateType.FSDestroyBlockers:
                {
                    OnDestroyBlockerState();
                }
                break;
            case FSStateType.FSFalling:
                {
                    OnFallingState();
                }
                break;
            case FSStateType.FSCheckEnd:
                {
                    OnCheckEndState();
                }
                break;
            case FSStateType.FSGameEnd:
                {
                    OnGameEndState();
                }
                break;
        }
    }

    void OnDestroyBlockerState()
    {
        m_CurState = CreateState(m_FinishStateType);
        // Stored before Start, so a CheckNextState call made during or after Start already moves
        // on to falling.
        m_FinishStateType = FSStateType.FSFalling;
        m_CurState.Start();
    }

    void OnFallingState()
    {
        m_CurState = CreateState(m_FinishStateType);
        m_FinishStateType = FSStateType.FSCheckEnd;
        m_CurState.Start();
    }

    void OnCheckEndState()
    {
        var result = LevelManager.Instance.Map.CheckEnd();
        // -1 means no blocker has a neighbour with the same id, so no move is left and the game
        // ends; any other value is the guid of the first tile that still has one.
        if (result == -1)
        {
            m_FinishStateType = FSStateType.FSGameEnd;
            SwitchFinishState();
        }
        else
        {
            Finish();
        }
        
    }

    void OnGameEndState()
    {
        m_CurState = CreateState(m_FinishStateType);
        // FSFinish stops CheckNextState from dispatching again, yet IsFinish stays false because
        // the value is not none.
        m_FinishStateType = FSStateType.FSFinish;
        m_CurState.Start();
    }

    public void CheckNextState()
    {
        Recycle(m_CurState);
        m_CurState = null;
        // When idle, or after game end, the state is only recycled and nothing further runs.
        if (m_FinishStateType != FSStateType.none && m_FinishStateType != FSStateType.FSFinish)
        {
            SwitchFinishState();
            return;
        }
    }

    void Finish()
    {
        m_CurState = null;
        m_FinishStateType = FSStateType.none;
        MatchTipsManager.Instance.Start();
    }

    /// <summary>
    /// True only after Init or Finish; false while the chain runs and after game end.
    /// </summary>
    public bool IsFinish()
    {
        return m_FinishStateType == FSStateType.none;
    }

    FSBase CreateState(FSStateType stateType)
    {
        if (m_StatePools.TryGetValue(stateType, out var list))
        {
            if (list.Count > 0)
            {
                var state = list[0];
                list.RemoveAt(0);
                // A reused state is reset so it starts like a new one.
                state.Reset();
                return state;
            }
        }

        switch (stateType)
        {
            case FSStateType.FSDestroyBlockers: 
                {
                    return new FSDestroyBlockers();
                }
            case FSStateType.FSFalling:
                {
                    return new FSFalling();
                }
            case FSStateType.FSCheckEnd:
                {
                    return new FSCheckEnd();
                }
            case FSStateType.FSGameEnd:
                {
                    return new FSGameEnd();
                }
            default:
                {
                    // Unhandled types, including none and FSFinish, return null.
                    Debug.LogError("not exist stateType:" + stateType);
                    return null;
                }
                
        }
    }

    void Recycle(FSBase fsbase)
    {
        if (fsbase == null)
        {
            return;
        }

        // Comparing hash codes blocks the same instance from being pooled twice.
        if (m_StatePools.TryGetValue(fsbase.StateType, out var list))
        {
            for (var i = 0; i < list.Count; i ++)
            {
                if (list[i].GetHashCode() == fsbase.GetHashCode())
                {
                    Debug.LogError("Recycle duplcate fsbase:" + fsbase + " fsbase:" + fsbase.GetHashCode());
                    return;
                }
            }

            list.Add(fsbase);
        }
        else
        {
            list = new List<FSBase>();
            list.Add(fsbase);
            m_StatePools.Add(fsbase.StateType, list);
        }
    }
}
