/*
 * Shows a hint after the player stays idle: Start resets a timer, and each Tick, called from
 * LevelManager's fixed update, adds the frame time. Once 3 s have passed it stops itself, asks the
 * map for a matchable tile and plays the tips animation on that tile's same-ID group if it has at
 * least 2 blocks. A tap calls Stop, and only Start re-arms the timer, so tips fire at most once
 * per Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MatchTipsManager
{
    private static MatchTipsManager m_Instance;
    public static MatchTipsManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Debug.LogError("not new MatchTipsManager");
                m_Instance = new MatchTipsManager();
            }
            return MatchTipsManager.m_Instance;
        }
    }

    private const float TIPS_TIME = 3;//时间

    private List<Blocker> m_TipsBlockers = new List<Blocker>();

    private List<int> m_Cols = new List<int>();

    private float m_IdleTime;
    private bool m_IsStart;
    public MatchTipsManager()
    {
        m_Instance = this;
        m_IsStart = false;
    }

	public void Start()
	{
        m_IsStart = true;
        m_IdleTime = 0f;
        m_TipsBlockers.Clear();
        m_Cols.Clear();
    }


    public void Stop()
    {
        m_IsStart = false;
    }


    public void Tick()
    {
        if (!m_IsStart)
			return;

        // Stop does not return here, so this same tick still adds time or shows tips; the early
        // return applies from the next tick.
        if(User.Instance.GuideType != ENGuideType.enNone)
        {
            Stop();
        }
        if(m_IdleTime >= TIPS_TIME)
        {
            Stop();
            int guidePos = LevelManager.Instance.Map.CheckEnd();
            if (guidePos != -1)
            {
                Tiled tiled = LevelManager.Instance.Map.GetTiled(guidePos);
                if (tiled == null || tiled.Blocker == null)
                {
                    return;
                }

                // Uses the manager's own lists rather than LevelManager's shared ones, and Start
                // clears them, so each hint begins from empty lists.
                LevelManager.Instance.CheckSameTiled(tiled, m_TipsBlockers, m_Cols);
                if (m_TipsBlockers.Count < 2)
                {
                    return;
                }

                for (int i = 0; i < m_TipsBlockers.Count; i++)
                {
                    m_TipsBlockers[i].PlayAnimation(ENBlockerAnima.enTips);
                }
            }
        }
        else
        {
            m_IdleTime += Time.deltaTime;
        }

    }


}
