/*
 * Pooled coin burst. InitAnimation resets every coin, gives each the icon sprite and plays
 * Anim_FlyCoin. Update waits 0.5 s, then Fly starts a FlyAnimation on each coin toward the end
 * point. After the summed flight delays, the whole object goes back to the pool under FlyCoinPath.
 */
using UnityEngine;

public class FlyCoins : MonoBehaviour
{
    // 金币对象数据
    [System.Serializable]
    public class FlyCoinsData
    {
        /// <summary>
        /// 金币对象
        /// </summary>
        public GameObject obj;
        public SpriteRenderer sprRenderer;
    }
    public FlyCoinsData[] CoinObjs;
    public Animation Animation;

    const float ANIMA_TIME = 0.5f;
    const string ANIMA_NAME = "Anim_FlyCoin";

    private bool m_AnimaSwitch;
    private bool m_FlySwitch;
    private float m_DistCovered;
    private float m_AllFlyTime;

    private Vector3 m_FlyEnd;

    /// <summary>
    /// 初始化部分参数
    /// </summary>
    public void InitAnimation(int iconId, Vector3 end)
    {
        m_FlyEnd = end;

        Animation.Stop();
        Animation.Rewind();
        for (int i = 0; i < CoinObjs.Length; i++)
        {
            // Positions are reset because the burst animation and the flights move the coins away
            // from their local origin.
            CoinObjs[i].obj.transform.localPosition = Vector3.zero;
            CoinObjs[i].obj.SetActive(true);
            CoinObjs[i].sprRenderer.sprite = ResourceManager.Instance.IconTableAsset.GetIcon(iconId);
        }

        m_FlySwitch = false;
        m_AnimaSwitch = true;
        m_DistCovered = 0;
        m_AllFlyTime = 0;
        Animation.Play(ANIMA_NAME);
    }

    public void Fly()
    {
        for (int i = 0; i < CoinObjs.Length; i++)
        {
            GameObject obj = CoinObjs[i].obj;
            FlyAnimation flyAnimation = obj.GetComponent<FlyAnimation>();
            // Delays grow by 0.05 s per coin. With three coins they are 0.1, 0.15 and 0.2 s, so
            // m_AllFlyTime becomes 0.45.
            float waitFly = 0.1f + i * 0.05f;
            m_AllFlyTime += waitFly;
            // Each flight starts from the coin's current world position, wherever the burst
            // animation left it.
            flyAnimation.InitAnimation(-1, new CollectData{
                StartPos = obj.transform.position,
                EndPos = m_FlyEnd,
                WaitFly = waitFly,
                CallBack = ()=>{
                    // On arrival the coin is hidden; InitAnimation shows it again.
                    obj.SetActive(false);
                }
            });
        }
    }

    void Update()
    {
        if(m_AnimaSwitch)
        {
            if(m_DistCovered >= ANIMA_TIME)
            {
                m_DistCovered = 0;
                m_AnimaSwitch = false;
                m_FlySwitch = true;
                Fly();
            }
            else
            {
                m_DistCovered += Time.deltaTime;
            }
        }
        else
        {
            if(m_FlySwitch)
            {
                // m_DistCovered restarts at 0 when Fly runs, so this counts from the launch of the
                // flights.
                if(m_DistCovered >= m_AllFlyTime)
                {
                    m_FlySwitch = false;
                    ResourcePool.Instance.Push(GlobalResPath.FlyCoinPath, this.gameObject);
                }
                else
                {
                    m_DistCovered += Time.deltaTime;
                }
            }
        }

    }
}
