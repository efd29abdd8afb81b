/*
 * Flies a sprite from StartPos to EndPos along curves keyed on elapsed time, then shows ArriveObj
 * for PlayArriveTime before calling CollectData.CallBack. InitAnimation resets the state and
 * builds the curves. FixedUpdate runs the flight phase until WaitFly + FlyTime has passed, then
 * the arrival phase, and goes idle after the callback.
 */
using UnityEngine;

public class FlyAnimation : MonoBehaviour
{
    public SpriteRenderer sprRenderer;
    // 到达时显示的对象
    public GameObject ArriveObj;
    // 飞行时间
    public float FlyTime;
    // 达到时播放动画时间
    public float PlayArriveTime;

    private float m_AllFlyTime;

    private bool m_isStart;
    // 到达了
    private bool m_isArrive;
    // 已经飞行的时间
    private float m_distCovered;

    private AnimationCurve m_tmpCurveX;
    private AnimationCurve m_tmpCurveY;

    // 收集后的回调
    private CollectData m_CollectData;

    public void InitAnimation(int iconId, CollectData collectData)
    {
        // With WaitFly 0.15 and FlyTime 0.5, the flight phase lasts 0.65 s, and the sprite holds
        // still for the first 0.15 s.
        m_AllFlyTime = FlyTime + collectData.WaitFly;
        m_CollectData = collectData;
        m_isStart = true;
        m_isArrive = false;

        transform.position = collectData.StartPos;
        m_distCovered = 0;

        // An iconId of -1, which FlyCoins passes, keeps the sprite already on the renderer.
        if (iconId> -1)
        {
            sprRenderer.sprite = ResourceManager.Instance.IconTableAsset.GetIcon(iconId);
        }
        sprRenderer.gameObject.SetActive(true);
        ArriveObj.SetActive(false);

        SetCurve();
    }

    private void FixedUpdate()
    {
        if(!m_isStart && !m_isArrive)
        {
            return;
        }
        
        if(m_isStart)
        {
            if(m_distCovered >= m_AllFlyTime)
            {
                sprRenderer.gameObject.SetActive(false);
                ArriveObj.SetActive(true);

                m_isStart = false;
                m_isArrive = true;
                m_distCovered = 0;
            }
            else
            {
                // Inside FixedUpdate, Time.deltaTime gives the fixed step, so timing follows
                // physics ticks rather than rendered frames.
                m_distCovered += Time.deltaTime;
                float x = m_tmpCurveX.Evaluate(m_distCovered);
                float y = m_tmpCurveY.Evaluate(m_distCovered);
                transform.position = new Vector3(x, y, 0);
            }
            
        }
        else
        {
            if(m_isArrive)
            {
                if(m_distCovered >= PlayArriveTime)
                {
                    // CallBack is invoked with no null check, so every CollectData passed to
                    // InitAnimation needs one.
                    m_CollectData.CallBack();
                    ArriveObj.SetActive(false);
                    m_isArrive = false;
                }
                else
                {
                    m_distCovered += Time.deltaTime;
                }
            }
        }
    }

    // 设置动画曲线
    void SetCurve()
    {
        m_tmpCurveX = new AnimationCurve();
        m_tmpCurveY = new AnimationCurve();

        m_tmpCurveX.AddKey(0,  transform.position.x);
        m_tmpCurveY.AddKey(0,  transform.position.y);
    
        // 停留
        float waitFly = m_CollectData.WaitFly;
        m_tmpCurveX.AddKey(waitFly,  transform.position.x);
        m_tmpCurveY.AddKey(waitFly,  transform.position.y);

        // 飞行到目的地
        waitFly += FlyTime;
        m_tmpCurveX.AddKey(waitFly,  m_CollectData.EndPos.x);
        m_tmpCurveY.AddKey(waitFly,  m_CollectData.EndPos.y);
    
        // Only the key at WaitFly (index 1) is smoothed, which softens the start of the flight
        // after the hold.
        m_tmpCurveX.SmoothTangents(1, 1);
        m_tmpCurveY.SmoothTangents(1, 1);
    }
}
