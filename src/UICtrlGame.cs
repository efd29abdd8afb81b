/*
 * Drives the in-game HUD. It hides its root on wake, hooks the buttons and named dispatcher
 * events, and shows the root when the enter-game event arrives. Data comes from the User.Instance
 * records (status, coin refresh, red packet, new-user welfare, next level) and from
 * LevelManager.Instance, and each handler copies the fields it needs into texts, fill amounts and
 * visibility. Button clicks go out as AndroidManager calls. The welfare guide and task tip close
 * in two steps: CloseGuide plays a close clip and arms a timer, and Update hides the root once the
 * timer reaches that clip's length.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

public class UICtrlGame : MonoBehaviour
{

    /// <summary>
    /// 宝箱飞出动画名字
    /// </summary>
    private const string BOX_FLY_CLIP_NAME = "Anim_boxfly";

    //Root
    public GameObject Root;

    //左上角头像按钮
    public Button Head;

    //飞出的宝箱按钮
    public Button TreasureBox;

    //指示GameObject
    public GameObject Guide;
    //新手指引Text
    public GameObject GuideText;
    //目标达成GameObject
    public GameObject TargetSuccess;
    //指引动画
    public Animation Animation;
    //指引动画ClipName
    private const string GUIDE_ANIMA = "Anim_Guide";

    //目标进度条
    public Image Progress;

    //当前关卡Text
    public Text CurLevel_Text;

    //当前目标分数Text
    public Text CurLevelTargetScore_txt;

    //历史最高关卡Text
    public Text AllLevel_txt;

    //游戏总分数Text
    public Text TotalScore_txt;

    //金币飞出的起点
    public RectTransform CoinFlyStart;

    //金币图标
    public RectTransform CoinIconRect;

    //金币按钮
    public Button Coin;

    //金币数
    public Text Coin_Text;

    //红包飞入老虎机的起点
    public RectTransform RedPacketFlyStart;

    //红包按钮（提现）
    public GameObject RedPacketRoot;
    public Button RedPacket;
    public Text RedPacket_Text;

    //新手福利
    public Button NewuserWelfare;

    //新手福利Root
    public GameObject NewuserWelfareRoot;

    //任务红包
    public Button Task;

    //用户头像
    public RawImage HeadImg;

    //用户昵称
    public Text UserNameTxt;

    //Root 2DCanvasRect
    public RectTransform RootRect;

    //Slider RectTransform
    public RectTransform SliderRect;

    //获得多少金币数量Text
    public Text NewuserWelfareNum_txt;

    //新手福利教程
    public GameObject NewuserWelfareGuide;
    //顶部提示Text
    public Text NewuserWelfareTargetTips_txt;
    //顶部提示Image背景
    public RectTransform NewuserWelfareTargetTipsTxt_rect;
    public RectTransform NewuserWelfareTargetTips_rect;
    //顶部提示Root
    public GameObject NewuserWelfareTargetTips;

    public GameObject NewuserWelfareReceiveTips;

    //新手教程Root
    public GameObject NewuserWelfareGuideRoot_obj;

    //新手教程的全局背景
    public GameObject NewuserWelfareBG_obj;
    //背景1的ImageComponent
    public Image NewuserWelfareBG_img;

    //背景2的ImageComponent
    public Image NewuserWelfareSircle_img;

    //新手教程的打开关闭动画
    public Animation NewuserWelfareGuide_ani;

    //背景变化的打开关闭动画
    public Animation NewuserWelfareGuideBGChange_ani;

    //背景2变化的打开关闭动画
    public Animation NewuserWelfareGuideSircleChange_ani;

    //可以领取新手奖励通知Animator
    public Animator NewuerWelfareCanReceive_animator;

    //可以领取新手奖励通知Root
    public GameObject NewuerWelfareCanReceiveRoot_obj;

    //开始任务提示弹出动画
    public Animation NewuerWelfareTask_ani;

    //新手教程打开后引导新手任务领取
    public GameObject NewuerWelfareTaskRoot_obj;

    ///<summary>
    ///顶部UI的RectTransform
    ///</summary>
    public RectTransform TopGroup_rect;

    //<summary>
    //瓷砖UI的RectTransform
    //</summary>
    public RectTransform MiddleGroup_rect;

    //飞出宝箱的动画
    public Animation TreasureBoxAni;

    //金币组的RectTransform
    public RectTransform CoinGroup_rect;

    //上左角Y坐标在Iphone6上的原始位置
    private const float TOP_GROUP_ORI_Y_POS = -63.0f;

    //瓷砖位置
    private const float MIDDLE_GROUP_ORI_Y_POS = -378.03f;

    //关闭新手任务教程计时器开关
    private bool m_timerSwitch = false;

    //关闭新手任务教程计时器
    private float m_timer = 0.0f;

    //关闭新手任务教程等待时间,执行完动画的时间
    private float m_waitTime = 0.0f;

    //关闭新手福利任务提示计时器开关
    private bool m_tasktimerSwitch = false;

    //关闭新手福利任务提示计时器
    private float m_tasktimer = 0.0f;

    //关闭新手福利任务提示等待时间,执行完动画的时间
    private float m_taskwaitTime = 0.0f;

    //打开新手福利新教程的动画名字
    private const string NEWUSERWELFARE_GUIDE_OPEN_CLIP_NAME = "Anim_UI_NewerWelfareGuideImg_open";

    //关闭新手福利新教程的动画名字
    private const string NEWUSERWELFARE_GUIDE_CLOSE_CLIP_NAME = "Anim_UI_NewerWelfareGuideImg_close";

    //打开新手福利任务提示的动画名字
    private const string NEWUSERWELFARE_TASK_OPEN_CLIP_NAME = "Anim_UI_ActivityStartTips_open";

    //关闭新手福利任务提示的动画名字
    private const string NEWUSERWELFARE_TASK_CLOSE_CLIP_NAME = "Anim_UI_ActivityStartTips_close";

    //背景变化的打开关闭动画名字
    private const string NEWUSERWELFARE_GUIDE_BGCHANGE_CLIP_NAME = "Anim_UI_NewerWelfare_GuideBG_Change";

    //实际拿到的头像Texture
    private Texture2D m_curUserHeadIcon = null;

    //背景颜色
    private Color m_oriColor = new Color(0.0f, 0.0f, 0.0f, 0.627451f);

    /// <summary>
    /// Listeners are registered here while Root is still hidden, so events that arrive before the
    /// first OnEnterGame still update the hidden widgets.
    /// </summary>
    private void Awake()
    {
        Root.SetActive(false);

        AddEvents();
    }

    private void AddEvents()
    {
        //按钮事件
        Head.onClick.AddListener(OnClickHead);

        //飞出宝箱点击事件
        TreasureBox.onClick.AddListener(OnClickTreasureBox);

        RedPacket.onClick.AddListener(OnClickRedPacket);

        NewuserWelfare.onClick.AddListener(OnClickNewuserWelfare);

        Task.onClick.AddListener(OnClickTask);

        Coin.onClick.AddListener(OnClickCoinBtn);

        //通讯事件
        EventDispatcher.AddListener(GlobalEventsName.Events_EnterGame, this, "OnEnterGame");
        // Dispatcher handlers are named by string, so renaming any of these public methods means
        // changing the matching string here and in OnDestroy.
        EventDispatcher.AddListener(GlobalEventsName.Events_QuitGame, this, "OnQuitGame");
        EventDispatcher.AddListener(GlobalEventsName.Events_ShowGuide, this, "ShowGuide");
        EventDispatcher.AddListener(GlobalEventsName.Events_CloseGuide, this, "CloseGuide");
        EventDispatcher.AddListener(GlobalEventsName.Events_DestroyBlocker, this, "OnBlockerDestroy");


        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_ShowFloatTreasureBox, this, "ShowFloatTreasureBox");
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_RefreshCoinValue, this, "RefreshCoinValue");
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_CashRedPacket, this, "CashRedPacket");
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_NewUserWelfare, this, "NewUserWelfare");
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_RemoveNewUserWelfare, this, "RemoveNewUserWelfare");
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_GameStatus, this, "OnGetGameStatus");
		EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnLoadNextLevel, this, "OnLoadNextLevel");

    }

    public void OnEnterGame()
    {
        // Both groups move down from their base Y by User.Instance.TopOffset; for example, an
        // offset of 20 puts the top group at -63 - 20 = -83.
        TopGroup_rect.anchoredPosition = new Vector2(0.0f, TOP_GROUP_ORI_Y_POS - User.Instance.TopOffset);
        MiddleGroup_rect.anchoredPosition = new Vector2(0.0f, MIDDLE_GROUP_ORI_Y_POS - User.Instance.TopOffset);

        // The main camera gives a bottom-up screen Y, and subtracting it from Screen.height
        // measures it from the top edge; for example, y = 1700 on a 1920-high screen becomes 220,
        // then both values are truncated to int.
        Vector2 coinScreenPos = Camera.main.WorldToScreenPoint(CoinGroup_rect.position);
        coinScreenPos.y = Screen.height - coinScreenPos.y;

        AndroidManager.SetCoinIconPosition((int)coinScreenPos.x, (int)coinScreenPos.y);

        // Each entry resets the bar to empty and hides the target-reached marker; the marker is
        // hidden nowhere else.
        TargetSuccess.SetActive(false);
        Progress.fillAmount = 0.0f;

        // A highest_level of 0 skips this step, so MaxLevel is lowered only to a nonzero server
        // value; for example, MaxLevel 7 with highest_level 5 becomes 5.
        if (User.Instance.GameStatusData.highest_level != 0 && User.Instance.MaxLevel > User.Instance.GameStatusData.highest_level)
        {
            User.Instance.MaxLevel = User.Instance.GameStatusData.highest_level;
        }

        CurLevel_Text.text = User.Instance.MaxLevel.ToString();
        CurLevelTargetScore_txt.text = LevelManager.Instance.CurLevelTargetCore.ToString();

        TotalScore_txt.text = User.Instance.AllCore.ToString();
        Root.SetActive(true);

        // The four points are converted by Get2DRectPos onto RootRect's plane and sent in this
        // order: slider, coin fly start, coin icon, red-packet fly start.
        EventDispatcher.Notify(GlobalEventsName.Events_SendSliderRectPos, Get2DRectPos(SliderRect), Get2DRectPos(CoinFlyStart), Get2DRectPos(CoinIconRect), Get2DRectPos(RedPacketFlyStart));
    }

    /// <summary>
    /// 游戏状态拉取成功后刷新UI
    /// </summary>
    public void OnGetGameStatus()
    {
        //刷新头像
        if (!string.IsNullOrEmpty(User.Instance.GameStatusData.head_image_url) && m_curUserHeadIcon == null)
        {
            // Because of the null check on m_curUserHeadIcon, the first icon that downloads is
            // kept for this component's lifetime, even if head_image_url later changes. The
            // coroutine runs on AppFacade.Instance rather than on this component.
            InterceptableEnumerator enumerator = new InterceptableEnumerator(DownLoadHeadIcon(User.Instance.GameStatusData.head_image_url));

            // If the download throws, it is logged and the icon stays empty; the next status
            // refresh tries again, since no icon has been stored.
            enumerator.RegisterCatchBlock((e) =>
            {
                Debug.Log("DownLoadHeadIcon error: " + e.ToString());
            });
            AppFacade.Instance.StartCoroutine(enumerator);
        }

        // Here MaxLevel is lowered whenever it exceeds highest_level, 0 included, and the level
        // text is rewritten only in that case.
        if(User.Instance.MaxLevel > User.Instance.GameStatusData.highest_level)
        {
            User.Instance.MaxLevel = User.Instance.GameStatusData.highest_level;
            CurLevel_Text.text = User.Instance.MaxLevel.ToString();
        }

        AllLevel_txt.text = User.Instance.GameStatusData.highest_level.ToString();
        Coin_Text.text = User.Instance.GameStatusData.coin_value.ToString();
        Debug.Log("unity:OnGetGameStatus:" + User.Instance.GameStatusData.coin_value);
        UserNameTxt.text = User.Instance.GameStatusData.user_name;
    }

    IEnumerator DownLoadHeadIcon(string url)
    {
        // The handler is created with readable set to true; only a network error skips assigning
        // the downloaded texture to the head image.
        UnityWebRequest request = new UnityWebRequest(url);
        DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
        request.downloadHandler = texDl;
        yield return request.SendWebRequest();
        if (!request.isNetworkError)
        {
            m_curUserHeadIcon = texDl.texture;

            HeadImg.texture = m_curUserHeadIcon;
        }
        request.Dispose();
    }

    public void OnQuitGame()
    {
        Root.SetActive(false);
    }

	/// <summary>
	/// The guide marker is placed at blocker.Position in world space, and showText toggles only the
	/// hint text child.
	/// </summary>
	public void ShowGuide(Blocker blocker, bool showText)
	{
        Guide.SetActive(true);
		GuideText.SetActive(showText);
		Guide.transform.position = blocker.Position;
        Animation.Play(GUIDE_ANIMA);
	}

    /// <summary>
    /// Hides the pointer guide, then starts closing whichever welfare overlays are active; those
    /// overlays are deactivated later by Update, not here.
    /// </summary>
    public void CloseGuide()
    {
        Guide.SetActive(false);
        Animation.Stop();

        //关闭新手福利教程
        if (NewuserWelfareGuideRoot_obj.activeSelf == true)
        {
            //播关闭动画
            NewuserWelfareGuide_ani.Play(NEWUSERWELFARE_GUIDE_CLOSE_CLIP_NAME);

            //播背景变化动画
            NewuserWelfareGuideBGChange_ani.Play(NEWUSERWELFARE_GUIDE_BGCHANGE_CLIP_NAME);

            //播背景2变化动画
            NewuserWelfareGuideSircleChange_ani.Play(NEWUSERWELFARE_GUIDE_BGCHANGE_CLIP_NAME);

            //计时
            m_waitTime = NewuserWelfareGuide_ani.GetClip(NEWUSERWELFARE_GUIDE_CLOSE_CLIP_NAME).length;

            //计时0
            m_timer = 0.0f;

            // Update hides the guide root and its background once m_timer reaches m_waitTime; for
            // example, a 0.5 s close clip hides them on the first frame after about 0.5 s.
            m_timerSwitch = true;
        }

        //关闭新手福利任务提示
        if(NewuerWelfareTaskRoot_obj.activeSelf == true)
        {
            NewuerWelfareTask_ani.Play(NEWUSERWELFARE_TASK_CLOSE_CLIP_NAME);
            //计时
            m_taskwaitTime = NewuerWelfareTask_ani.GetClip(NEWUSERWELFARE_TASK_CLOSE_CLIP_NAME).length;

            //计时0
            m_tasktimer = 0.0f;

            // Same two-step close for the task tip, timed by its own close clip's length.
            m_tasktimerSwitch = true;
        }
    }

	 /// <summary>
	 /// Both timers advance by the frame's time, so each closes once its clip's length has passed.
	 /// </summary>
	 public void Update()
	{
        if (m_timerSwitch)
        {
            // The check comes before the increment, so one more deltaTime is added after the
            // switch turns off; CloseGuide sets the timer back to 0 before it arms it again.
            if (m_timer >= m_waitTime)
            {
                NewuserWelfareGuideRoot_obj.SetActive(false);

                //用于盖住填色教程
                NewuserWelfareBG_obj.SetActive(false);

                m_timer = 0.0f;

                m_timerSwitch = false;
            }

            m_timer += Time.deltaTime;
        }

        if (m_tasktimerSwitch)
        {
            if(m_tasktimer >= m_taskwaitTime)
            {
                NewuerWelfareTaskRoot_obj.SetActive(false);

                m_tasktimer = 0.0f;

                m_tasktimerSwitch = false;
            }

            m_tasktimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Runs for each destroyed blocker. The total score text always updates, but the progress bar
    /// stops moving once TargetSuccess is shown.
    /// </summary>
    public void OnBlockerDestroy()
    {
        TotalScore_txt.text = User.Instance.AllCore.ToString();

        if (!TargetSuccess.activeSelf)
        {
            // Fill is total score over the level target, and the cast keeps the division
            // fractional; for example, 450 / 1000 gives 0.45, and Image clamps fills above 1.
            Progress.fillAmount = (float)User.Instance.AllCore / LevelManager.Instance.CurLevelTargetCore;

            // Once shown, the marker stays until the next OnEnterGame hides it.
            if (LevelManager.Instance.CurLevelTargetSuccess)
            {
                TargetSuccess.SetActive(true);
            }
        }
    }

    private void OnClickHead()
    {
        AndroidManager.GoToProfilePage();
    }

    /// <summary>
    /// Reads RefreshCoinData, while OnGetGameStatus reads GameStatusData, so the coin label shows
    /// whichever of the two events came last.
    /// </summary>
    public void RefreshCoinValue()
    {
        Debug.Log("unity:RefreshCoinValue:" + User.Instance.RefreshCoinData.coin_value);
        Coin_Text.text = User.Instance.RefreshCoinData.coin_value.ToString();
    }

    public void ShowFloatTreasureBox()
    {
        // Setting normalizedTime to 0 before Play makes the fly-out start from its first frame,
        // even if the clip is mid-play or finished.
        TreasureBoxAni[BOX_FLY_CLIP_NAME].normalizedTime = 0;
        TreasureBoxAni.Play(BOX_FLY_CLIP_NAME);
        TreasureBox.gameObject.SetActive(true);
    }

    private void OnClickTreasureBox()
    {
        // The box hides as soon as it is clicked and returns only on the next show event.
        TreasureBox.gameObject.SetActive(false);

        AndroidManager.ClickFloatTreasureBox();
    }

    public void CashRedPacket()
    {
        // Visibility follows the enabled flag, and the total is written only when shown, with two
        // decimals; for example, 3.5 shows as 3.50.
        RedPacketRoot.SetActive(User.Instance.CashRedPacketData.enabled);
        if (RedPacketRoot.activeSelf)
            RedPacket_Text.text = User.Instance.CashRedPacketData.total.ToString("f2");
    }


    private void OnClickRedPacket()
    {
        AndroidManager.GoToCashRedPacketPage();
    }

    private void OnClickNewuserWelfare()
    {
        AndroidManager.GoToNewUserWelfarePage();
    }

    private void OnClickTask()
    {
        AndroidManager.GoToTaskPage();
    }

    private void OnClickCoinBtn()
    {
        AndroidManager.ClickCoinValue();
    }

    /// <summary>
    /// If is_need_guide is set, the full guide opens and the method returns early, leaving the task
    /// tip and the can-receive marker untouched. Otherwise the task tip may open, and the
    /// can-receive marker ends up matching could_take_tasks_count &gt; 0.
    /// </summary>
    public void NewUserWelfare()
    {
        NewuserWelfareRoot.SetActive(true);
        // The target is floored to a whole number; for example, 12.9 shows as 12.
        NewuserWelfareNum_txt.text = Mathf.FloorToInt(User.Instance.NewUserWelfarData.new_user_welfare_target).ToString();

        if (User.Instance.NewUserWelfarData.is_need_guide)
        {
            if(NewuerWelfareCanReceiveRoot_obj.activeSelf)
            {
                NewuerWelfareCanReceiveRoot_obj.SetActive(false);
            }

            User.Instance.GuideType = ENGuideType.enNewuerWelfare;

            // A close timer still running from the last guide must not hide this one.
            m_timerSwitch = false;

            //新手教程根节点开链接
            NewuserWelfareGuideRoot_obj.SetActive(true);

            //一个全屏蒙脸
            NewuserWelfareBG_obj.SetActive(true);

            //初始化背景颜色
            NewuserWelfareBG_img.color = m_oriColor;

            NewuserWelfareSircle_img.color = m_oriColor;

            NewuserWelfareGuide_ani.Play(NEWUSERWELFARE_GUIDE_OPEN_CLIP_NAME);

            return;
        }

        if(User.Instance.NewUserWelfarData.is_start_take_task == true)
        {
            User.Instance.GuideType = ENGuideType.enNewuerWelfare;

            // Cancels a pending close from CloseGuide, so Update does not hide the reopened tip.
            m_tasktimerSwitch = false;
            NewuerWelfareTaskRoot_obj.SetActive(true);

            // The text box is 40 units wide per character, and its background adds 90; for
            // example, a 10-character tip gives a 400-wide text box and a 490-wide background,
            // both 104 high.
            int length = User.Instance.NewUserWelfarData.tip_msg.Length;

            NewuserWelfareTargetTipsTxt_rect.sizeDelta = new Vector2(40 * length, 104.0f);
            NewuserWelfareTargetTips_txt.text = User.Instance.NewUserWelfarData.tip_msg;

            NewuserWelfareTargetTips_rect.sizeDelta = new Vector2(90.0f + NewuserWelfareTargetTipsTxt_rect.sizeDelta.x, 104.0f);

            NewuserWelfareTargetTipsTxt_rect.localPosition = new Vector3(55.0f, -5.0f, 0);

            NewuerWelfareTask_ani.Play(NEWUSERWELFARE_TASK_OPEN_CLIP_NAME);
        }

        //任务可完成状态
        if (User.Instance.NewUserWelfarData.could_take_tasks_count > 0)
        {
            NewuerWelfareCanReceiveRoot_obj.SetActive(true);
        }
        else
        {
            NewuerWelfareCanReceiveRoot_obj.SetActive(false);
        }
    }

    /// <summary>
    /// Hides only the welfare button root and the full-screen background; the guide and task roots
    /// keep their current state.
    /// </summary>
    public void RemoveNewUserWelfare()
    {
        NewuserWelfareRoot.SetActive(false);
        NewuserWelfareBG_obj.SetActive(false);
    }

	/// <summary>
	/// Uses the same lowering rule as OnGetGameStatus but reads LoadNextLevelData; the
	/// highest-level text always updates, the current-level text only when MaxLevel drops.
	/// </summary>
	public void OnLoadNextLevel()
	{
		AllLevel_txt.text = User.Instance.LoadNextLevelData.highest_level.ToString();

		if(User.Instance.MaxLevel > User.Instance.LoadNextLevelData.highest_level)
		{
			User.Instance.MaxLevel = User.Instance.LoadNextLevelData.highest_level;
			CurLevel_Text.text = User.Instance.MaxLevel.ToString();
		}
	}

    private void OnDestroy()
    {
        //通讯事件
        EventDispatcher.RemoveListener(GlobalEventsName.Events_EnterGame, this, "OnEnterGame");
        EventDispatcher.RemoveListener(GlobalEventsName.Events_QuitGame, this, "OnQuitGame");
        EventDispatcher.RemoveListener(GlobalEventsName.Events_ShowGuide, this, "ShowGuide");
        EventDispatcher.RemoveListener(GlobalEventsName.Events_CloseGuide, this, "CloseGuide");
        EventDispatcher.RemoveListener(GlobalEventsName.Events_DestroyBlocker, this, "OnBlockerDestroy");

        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_ShowFloatTreasureBox, this, "ShowFloatTreasureBox");
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_RefreshCoinValue, this, "RefreshCoinValue");
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_CashRedPacket, this, "CashRedPacket");
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_NewUserWelfare, this, "NewUserWelfare");
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_RemoveNewUserWelfare, this, "RemoveNewUserWelfare");
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_GameStatus, this, "OnGetGameStatus");
		EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnLoadNextLevel, this, "OnLoadNextLevel");
	}

    //转换recttransform到screens坐标
    private Vector3 Get2DRectPos(RectTransform rect)
    {
        //转换世界坐标到屏幕坐标
        Vector3 screenPos = CameraManager.Instance.Camera2D.WorldToScreenPoint(rect.position);

        // The screen point is projected back onto RootRect's plane through the same 2D camera; if
        // it misses that plane, Vector3.zero is returned, which looks the same as a point at the
        // origin.
        Vector3 rectPos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(RootRect, screenPos, CameraManager.Instance.Camera2D, out rectPos))
        {
            return rectPos;
        }
        else
        {
            return Vector3.zero;
        }
    }
}
