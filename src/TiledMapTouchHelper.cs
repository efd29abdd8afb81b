/*
 * Turns the first tap, or a left mouse press off Android, into an attempt to clear the tapped
 * tile. The tap is ignored until FSManager reports it is finished and it is not reconnecting. An
 * open guide is closed by the tap, and for the welfare guide the tap does nothing else. A 2D
 * overlap test against the "Block" layer confirms that a block was hit. The screen point is then
 * changed into a row and column in the map, and the matching tile is passed to
 * LevelManager.TryDestroy. While the red-packet guide is active, only a block that carries a red
 * packet is accepted, if LevelManager has a red-packet blocker.
 */
using UnityEngine;

public class TiledMapTouchHelper
{
    private static TiledMapTouchHelper m_Instance;

    public static TiledMapTouchHelper Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Debug.LogError("not new LevelManager");
                m_Instance = new TiledMapTouchHelper();
            }
            return m_Instance;
        }
    }

    private int m_ItemLayer = -1;
    private int m_LayerMask;

    private ENGuideType m_lastGuidetype;

    public TiledMapTouchHelper()
    {
        m_Instance = this;
    }

    /// <summary>
    /// Init must run before taps are handled. Until then the mask is 0, so the overlap test finds
    /// nothing.
    /// </summary>
    public void Init()
    {
        m_ItemLayer = LayerMask.NameToLayer("Block");
        m_LayerMask = 1 << m_ItemLayer;
    }

    public void OnUpdate()
    {
        HandleMouseInput();
    }

    private void HandleMouseInput()
    {
        // On Android only a touch in its Began phase counts, so holding or dragging a finger does
        // not tap again.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)
                {
                    CheckClickedTiled();
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                CheckClickedTiled();
            }
        }
    }

    private void CheckClickedTiled()
    {
        if (!FSManager.Instance.IsFinish() || FSManager.Instance.IsReconnection)
        {
            return;
        }

        // The red-packet guide is not closed here. It is handled further down, so the tap can be
        // checked against the red packet first.
        if (User.Instance.GuideType != ENGuideType.enNone && User.Instance.GuideType != ENGuideType.enRedPacket)
        {
            m_lastGuidetype = User.Instance.GuideType;
            User.Instance.GuideType = ENGuideType.enNone;
            EventDispatcher.Notify(GlobalEventsName.Events_CloseGuide);

            if (m_lastGuidetype == ENGuideType.enNewuerWelfare)
            {
                return;
            }
            else if (m_lastGuidetype == ENGuideType.enLevel)
            {
                AndroidManager.NewUserGuideHide();
            }
            else if (User.Instance.GuideType == ENGuideType.enNewuerWelfare)
            {
                return;
            }
        }

        // Input.mousePosition is read for touches too, as the hit point for both the collider test
        // and the tile lookup.
        Collider2D collider = Physics2D.OverlapPoint(CameraManager.Instance.Camera2D.ScreenToWorldPoint(Input.mousePosition), m_LayerMask);
        if (null == collider)
        {
            return;
        }

        int row;
        int col;
        MousePos2Tiled(Input.mousePosition, out row, out col);

        Tiled tiled = LevelManager.Instance.Map.GetTiled(row, col);

        // A tile whose block has already been cleared has a null Blocker and is ignored.
        if (tiled == null || tiled.Blocker == null)
        {
            return;
        }

        if (User.Instance.GuideType == ENGuideType.enRedPacket)
        {
            if (LevelManager.Instance.RedPacketBlocker != null)
            {
                if (!tiled.Blocker.IsHasRedPacket)
                {
                    return;
                }
            }
            User.Instance.GuideType = ENGuideType.enNone;
            EventDispatcher.Notify(GlobalEventsName.Events_CloseGuide);
        }

        LevelManager.Instance.TryDestroy(tiled);
    }

    /// <summary>
    /// Tiles are laid out at (col*WIDTH, -row*HEIGHT) from the map origin, so rows grow downward.
    /// Abs handles the negative y, and rounding picks the nearest tile centre. Example: a local
    /// point of (2.1, -3.0) gives row round(2.88)=3 and col round(2.02)=2.
    /// </summary>
    private void MousePos2Tiled(Vector3 pos, out int row, out int col)
    {
        Vector3 localPos = CameraManager.Instance.Camera2D.ScreenToWorldPoint(pos);

        localPos.x -= LevelManager.Instance.Map.Position.x;
        localPos.y -= LevelManager.Instance.Map.Position.y;

        row = Mathf.RoundToInt(Mathf.Abs(localPos.y / Tiled.HEIGHT));
        col = Mathf.RoundToInt(Mathf.Abs(localPos.x / Tiled.WIDTH));
    }
}
