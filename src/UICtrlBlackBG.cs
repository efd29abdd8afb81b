/*
 * Draws the dark guide overlay. A ShowGuideBG event shows the root, centres the circle on the
 * given block and plays the open animation. A CloseGuide event plays the fade clip on both images
 * and starts a timer, and Update hides the root once the clip's length has passed. m_Begin makes a
 * close act only after a show, and both listeners are registered by method name in Awake and
 * removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
public class UICtrlBlackBG : MonoBehaviour
{
    public GameObject Root;
    /// <summary>
    /// Black with alpha 160/255, about 0.63; both images are reset to it on each show so a previous
    /// fade doesn't carry over.
    /// </summary>
    private Color m_oriColor = new Color(0, 0, 0, 160.0f / 255.0f);//BG初始值
    public Animation BlackAni;
    public Image BlackImg;
    public Animation SircleAni;
    public Image SircleImg;

    private float m_WaitTime;//计时器
    private float m_Time;
    private bool m_TimerSwitch = false;//计时器开关

    private bool m_Begin = false;

    const string GUIDE_BGCHANGE = "Anim_UI_NewerWelfare_GuideBG_Change";
    const string GUIDE_OPEN = "Anim_UI_BlackBG_sircle";
    private void Awake()
    {
        m_Begin = false;
        m_TimerSwitch = false;
        Root.SetActive(false);
        EventDispatcher.AddListener(GlobalEventsName.Events_ShowGuideBG, this, "OnShowGuide");
        EventDispatcher.AddListener(GlobalEventsName.Events_CloseGuide, this, "OnCloseGuide");
    }

    /// <summary>
    /// 显示引导
    /// </summary>
    public void OnShowGuide(Blocker blocker)
    {
        m_Begin = true;
        // A close fade still running from the last guide must not hide this one.
        m_TimerSwitch = false;
        Root.SetActive(true);
        var target = blocker.Position;
        SircleAni.gameObject.transform.position = target;
        BlackImg.color = m_oriColor;
        SircleImg.color = m_oriColor;

        SircleAni.Play(GUIDE_OPEN);
    }

    /// <summary>
    /// 关闭引导
    /// </summary>
    public void OnCloseGuide()
    {
        // Ignores a close with no preceding show, so a stray event neither plays the fade nor
        // starts the timer.
        if (m_Begin)
        {
            BlackAni.Play(GUIDE_BGCHANGE);
            SircleAni.Play(GUIDE_BGCHANGE);
            // The hide delay is the fade clip's length, so the root is hidden only after the
            // animation has finished.
            m_WaitTime = BlackAni.GetClip(GUIDE_BGCHANGE).length;
            m_Time = 0.0f;
            m_TimerSwitch = true;
            m_Begin = false;
        }
    }

    void Update()
    {
        if (m_TimerSwitch)
        {
            // Time is checked before it is added, so with a 0.5 s clip the root hides on the first
            // frame after the accumulated scaled time reaches 0.5.
            if (m_Time >= m_WaitTime)
            {
                Root.SetActive(false);
                m_TimerSwitch = false;
            }
            else
            {
                m_Time += Time.deltaTime;
            }
        }
    }

    public void OnDestroy()
    {
        EventDispatcher.RemoveListener(GlobalEventsName.Events_ShowGuideBG, this, "OnShowGuide");
        EventDispatcher.RemoveListener(GlobalEventsName.Events_CloseGuide, this, "OnCloseGuide");
    }
}
