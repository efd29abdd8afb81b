/*
 * Moves one blocker between tiles at 20 units per second. Start hands the blocker to the
 * destination tile at once, so the grid treats it as arrived while it is still being drawn in
 * motion. Tick, called each frame, steps the blocker toward the tile. On arrival, TryFallingNext
 * chains another Start from that tile until the move can go no further.
 */
using UnityEngine;

public class FallingAnimation
{
    private const float SPEED = 20.0f;
    private Tiled m_StartTiled;
    private Tiled m_DestTiled;
    private bool m_Falling;

    // 是否横移
    private bool m_IsMoveCol;
    // 剩余横移次数
    private int m_MoveTimes;

    private Vector3 m_Dir;
    public void Start(Tiled start, Tiled dest, bool moveCol, int moveTimes)
    {
        m_Falling = true;

        m_IsMoveCol = moveCol;
        m_MoveTimes = moveTimes;

        m_StartTiled = start;
        m_DestTiled = dest;

        m_DestTiled.Blocker = m_StartTiled.Blocker;
        m_DestTiled.Blocker.SelfTiled = m_DestTiled;
        m_StartTiled.Blocker = null;

        // The direction is fixed for each segment, so Tick moves the blocker along a straight
        // line.
        m_Dir = (m_DestTiled.LocalPosition - m_StartTiled.LocalPosition).normalized;
    }

    public void Tick()
    {
        if (!m_Falling)
        {
            return;
        }

        // If the tile has lost its blocker, the fall ends without moving anything.
        if (m_DestTiled.Blocker == null)
        {
            m_Falling = false;
            return;
        }

        Vector3 itemPos = m_DestTiled.Blocker.LocalPosition;
        float distance = Vector2.Distance(itemPos, m_DestTiled.LocalPosition);
        if (!Utils.IsZero(distance))
        {
            float distanceStep = SPEED * Time.deltaTime;
            Vector3 newItemPos = itemPos + m_Dir * distanceStep;
            // At 60 fps a step is about 0.33 units. A step that would pass the tile snaps onto it
            // instead.
            if(distanceStep >= distance)
            {
                newItemPos = m_DestTiled.LocalPosition;
            }
            m_DestTiled.Blocker.LocalPosition = newItemPos;
        }
        else
        {
            m_DestTiled.Blocker.LocalPosition = m_DestTiled.LocalPosition;
        }

        distance = Vector2.Distance(m_DestTiled.Blocker.LocalPosition, m_DestTiled.LocalPosition);
        if (Utils.IsZero(distance))
        {
            TryFallingNext();
        }
    }

    private void TryFallingNext()
    {
        Tiled nextTiled = m_DestTiled.NextTiled;
        // 1.横移
        if (m_IsMoveCol)
        {
            // Sideways moves count down. Starting with 2, the first arrival leaves 1 and moves
            // left once more; the second arrival leaves 0 and stops.
            m_MoveTimes--;
            if (m_MoveTimes <= 0)
            {
                m_Falling = false;
                return;
            }
            nextTiled = m_DestTiled.GetNeighborLeft();
        }
        // 2.纵移
        else
        {
            if (nextTiled == null || nextTiled.Blocker != null)
            {
                m_Falling = false;
                return;
            }
        }

        Start(m_DestTiled, nextTiled, m_IsMoveCol, m_MoveTimes);
    }

    public bool IsFinish()
    {
        return !m_Falling;
    }
}
