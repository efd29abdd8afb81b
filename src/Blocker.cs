/*
 * Drives one coloured block that sits on a grid tile. Its life runs through Init (reset for
 * reuse), Create (take a pooled view, set the icon from the id, place it on its tile) and Destroy.
 * Destroy queues the tile for falling during play, removes and reports any red packet, plays a
 * pooled effect and returns both the view and the Blocker to BlockerManager. A block and its Tiled
 * point to each other, and OnDestroyObj clears both links. The red packet is a pooled child object
 * shown on the block and tracked by m_IsHasRedPacket.
 */
using UnityEngine;

public class BlocerMono : MonoBehaviour
{
    public SpriteRenderer Icon;
    public Animation Animation;
}

public class Blocker
{
    private const string TIPS_ANIMA = "Anim_Select";
    private const string RESET_ANIMA = "Anim_reset";

    private BlocerMono m_Mono;
    private bool m_IsDestroy;
    private GameObject m_Block;
    private GameObject m_RedPacket;
    private int m_Id;
    private Tiled m_Tiled;
    private bool m_IsHasRedPacket;

    public int ID
    {
        get { return m_Id; }
    }
    /// <summary>
    /// IsMarkDestroy is only stored here. Init resets it, and other code reads and sets it.
    /// </summary>
    public bool IsMarkDestroy { get; set; } // 是否已标记需要销毁

    public Tiled SelfTiled
    {
        get { return m_Tiled; }
        set { m_Tiled = value; }
    }

    public Vector3 LocalPosition
    {
        get { return m_Block.transform.localPosition; }
        set { m_Block.transform.localPosition = value; }
    }

    public Vector3 Position
    {
        get { return m_Block.transform.position; }
    }

    public bool IsHasRedPacket
    {
        get { return m_IsHasRedPacket; }
    }

    /// <summary>
    /// Clears every field, including the destroy guard, so a Blocker taken back from the pool acts
    /// like a new one.
    /// </summary>
    public void Init(int id)
    {
        m_Id = id;
        m_Mono = null;
        m_Tiled = null;
        m_Block = null;
        m_IsDestroy = false;
        m_IsHasRedPacket = false;
        IsMarkDestroy = false;
    }

    /// <summary>
    /// m_Tiled must be set before SetActive(true), because that call places the block at the tile's
    /// local position.
    /// </summary>
    public void Create(Tiled tiled)
    {
        m_Block = BlockerManager.Instance.PopBlockerPrefab();
        m_Block.name = m_Id.ToString();

        m_Block.transform.SetParent(LevelManager.Instance.Map.BlockersRoot.transform, false);

        m_Mono = m_Block.GetComponent<BlocerMono>();
        m_Mono.Icon.sprite = ResourceManager.Instance.IconTableAsset.GetIcon(m_Id);
        PlayAnimation(ENBlockerAnima.enReset);

        m_Tiled = tiled;

        SetActive(true);
    }

    /// <summary>
    /// The m_IsDestroy guard makes a second call do nothing, so the block is never returned to the
    /// pool twice.
    /// </summary>
    public void Destroy()
    {
        if (m_IsDestroy)
            return;
        m_IsDestroy = true;

        if (LevelManager.Instance.PlayState == ENPlayState.enPlay)
        {
            // This runs before OnDestroyObj, which nulls m_Tiled.
            FallingManager.Instance.AddTiledCache(m_Tiled);
        }

        if (m_IsHasRedPacket)
        {
            DestroyRedPacket();
        }

        // The effect reads the block's position, so it has to run before OnDestroyObj clears
        // m_Block.
        PlayDestroyEffect();

        OnDestroyObj();
    }

    /// <summary>
    /// Returns the view and this object to the pools. A red packet still attached here is pooled
    /// without the cash notice that DestroyRedPacket sends.
    /// </summary>
    public void OnDestroyObj()
    {
        BlockerManager.Instance.PushBlockerPrefab(m_Block);
        BlockerManager.Instance.PushBlocker(this);

        if (m_RedPacket != null)
        {
            ResourcePool.Instance.Push(GlobalResPath.RedPacketPath, m_RedPacket);
            m_RedPacket = null;
            m_IsHasRedPacket = false;
        }

        // Clears the tile's link back to this block, so the tile reads as empty to tap handling.
        m_Tiled.Blocker = null;
        m_Tiled = null;
        m_Block = null;
    }

    private void PlayDestroyEffect()
    {
        AudioManager.Instance.PlayDestroySound(ENSound.enDestroy);

        GameObject obj = ResourcePool.Instance.Pop(GlobalResPath.BlockDestroyPath);
        obj.transform.position = m_Block.transform.position;
        obj.SetActive(true);
        // The effect goes back to the pool one second later, which gives it time to play before it
        // is hidden.
        ResourcePool.Instance.Push(GlobalResPath.BlockDestroyPath, obj, 1f);
    }

    /// <summary>
    /// Stop and Rewind restart the chosen clip from its first frame, even when it is already
    /// playing. Any other enum value only stops the animation.
    /// </summary>
    public void PlayAnimation(ENBlockerAnima anima)
    {
        m_Mono.Animation.Stop();
        m_Mono.Animation.Rewind();

        switch (anima)
        {
            case ENBlockerAnima.enReset:
                m_Mono.Animation.Play(RESET_ANIMA);
                break;
            case ENBlockerAnima.enTips:
                m_Mono.Animation.Play(TIPS_ANIMA);
                break;
            default:
                break;
        }
    }

    public void SetActive(bool active)
    {
        if (active)
        {
            m_Block.transform.localPosition = m_Tiled.LocalPosition;
        }
        m_Block.SetActive(active);
    }

    /// <summary>
    /// m_Block must already exist, that is after Create, because the packet is parented to it.
    /// </summary>
    public void CreateRedPacket()
    {
        m_IsHasRedPacket = true;

        m_RedPacket = ResourcePool.Instance.Pop(GlobalResPath.RedPacketPath);
        m_RedPacket.transform.SetParent(m_Block.transform, false);
        m_RedPacket.transform.localPosition = Vector3.zero;
        m_RedPacket.SetActive(true);
    }

    /// <summary>
    /// Pushes the packet back to the pool and clears m_RedPacket, so OnDestroyObj does not push it
    /// a second time. The host app is told about the packet only while the level is in play.
    /// </summary>
    public void DestroyRedPacket()
    {
        ResourcePool.Instance.Push(GlobalResPath.RedPacketPath, m_RedPacket);
        m_RedPacket = null;
        m_IsHasRedPacket = false;

        if (LevelManager.Instance.PlayState == ENPlayState.enPlay)
        {
            AndroidManager.ClickCashRedPacket();
        }
    }
}
