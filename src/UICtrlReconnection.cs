/*
 * Offers a continue-or-restart prompt after loading ends. OnCheckPanel sets FSManager's
 * reconnection flag from whether User.Instance.AllCore is above 0, and shows the root only when
 * the flag is set. Either button hides the panel and clears the flag before notifying
 * AndroidManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICtrlReconnection : MonoBehaviour {

    //提示继续还是重新开始的UI界面
    public GameObject Root;
    //描述内容Text
    public Text DescribeTxt;
    //重新开始按钮
    public Button RestartBtn;
    //继续按钮
    public Button ContinueBtn;

    void Awake()
    {
        Root.SetActive(false);
        RegisterEvents();
    }

    // Use this for initialization
    void Start()
    {
        // The message is formatted once here with the score at that moment; OnCheckPanel does not
        // refresh it.
        InitUI();
    }

    /// <summary>
    /// 注册Event;
    /// </summary>
    void RegisterEvents()
    {
        //按钮回调;
        RestartBtn.onClick.AddListener(OnClickRestartBtn);
        ContinueBtn.onClick.AddListener(OnClickContinueBtn);

        //Event;
        EventDispatcher.AddListener(GlobalEventsName.Events_EndLoading, this, "OnCheckPanel");
    }

    /// <summary>
    /// 取消Event;
    /// </summary>
    void DeregisterEvents()
    {
        //按钮回调;
        RestartBtn.onClick.RemoveListener(OnClickRestartBtn);
        ContinueBtn.onClick.RemoveListener(OnClickContinueBtn);

        //Event;
        EventDispatcher.RemoveListener(GlobalEventsName.Events_EndLoading, this, "OnCheckPanel");
    }

    void InitUI()
    {
        //修改显示内容;
        DescribeTxt.text = string.Format("上次游戏获得{0}分，是否继续？", User.Instance.AllCore);
    }

    /// <summary>
    /// 开始游戏时,检测面板的显示状态;
    /// </summary>
    public void OnCheckPanel()
    {
        FSManager.Instance.IsReconnection = User.Instance.AllCore > 0;
        if (FSManager.Instance.IsReconnection)
        {
            AndroidManager.RestartAlertShow();
        }
        Root.SetActive(FSManager.Instance.IsReconnection);
    }

    //**按钮回调;
    /// <summary>
    /// 重新开始;
    /// </summary>
    private void OnClickRestartBtn()
    {
        // Saved prefs are cleared and the panel closed before the level replays and the restart is
        // reported.
        User.Instance.ClearPlayerPrefs();
        OnQuitReconnection();

        LevelManager.Instance.ReplayGame();
        
        AndroidManager.ClickRestartGame();
    }

    /// <summary>
    /// 继续;
    /// </summary>
    private void OnClickContinueBtn()
    {
        OnQuitReconnection();
        AndroidManager.ClickContinueGame();
    }

    /// <summary>
    /// 退出断线重连;
    /// </summary>
    private void OnQuitReconnection()
    {
        Root.SetActive(false);
        FSManager.Instance.IsReconnection = false;
    }

    //**desctory;
    public void OnDestroy()
    {
        DeregisterEvents();
    }
}
