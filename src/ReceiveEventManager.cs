/*
 * Entry points for messages from the Android side. Each public method takes one string, logs it,
 * and then either passes it unchanged to a User handler or raises a GlobalEventsName event. Raised
 * events carry no payload, so in those cases the string is only logged. OnRefreshTaskStatusEvent
 * does nothing beyond logging. Level data, coin values, new-user welfare, the red packet and
 * collect animations all go to User.
 */
using UnityEngine;

public class ReceiveEventManager : MonoBehaviour
{
    /// <summary>
    /// 请求关卡数据成功
    /// <param name="jsonData">请求到的数据</param>
    /// </summary>
    public void OnGetGameStatusSuccessEvent(string jsonData)
    {
        Debug.Log("OnGetGameStatusSuccessEvent: " + jsonData);
        // Success goes through User, while failure goes straight to the event that AppFacade
        // listens on.
        User.Instance.OnReceiveGameStatusEvent(jsonData);
    }

    /// <summary>
    /// 请求关卡数据失败
    /// <param name="jsonData">请求到的数据</param>
    /// </summary>
    public void OnGetGameStatusFailureEvent(string jsonData)
    {
        Debug.Log("OnGetGameStatusFailureEvent: " + jsonData);
        // AppFacade.OnGameStatusFailure clears its loading flag unless loading has ended, so a
        // later show-loading message can retry.
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_GameStatusFailure);
    }

    /// <summary>
    /// 刷新现金转盘
    /// <param name="jsonData">请求到的数据</param>
    /// </summary>
    public void OnShowCashRedPacketEnterEvent(string jsonData)
    {
        Debug.Log("OnShowCashRedPacketEnterEvent: " + jsonData);
        User.Instance.OnReceiveCashRedPacketEvent(jsonData);
    }

    /// <summary>
    /// 刷新顶部两个金币数值
    /// <param name="jsonData">请求到的数据</param>
    /// </summary>
    public void OnShowCashRedPacketPropEvent(string jsonData)
    {
        Debug.Log("OnShowCashRedPacketPropEvent: " + jsonData);
        User.Instance.OnReceiveShowCashRedPacketPropEvent(jsonData);
    }

    /// <summary>
    /// 刷新金币数值
    /// <param name="jsonData">请求到的数据</param>
    /// </summary>
    public void OnRefreshCoinValueEvent(string jsonData)
    {
        Debug.Log("OnRefreshCoinValueEvent: " + jsonData);
        User.Instance.OnReceiveRefreshCoinEvent(jsonData);
    }

    /// <summary>
    /// 显示或刷新新人福利
    /// <param name="jsonData">请求到的数据</param>
    /// </summary>
    public void OnShowOrRefreshNewUserWelfareEvent(string jsonData)
    {
        Debug.Log("OnShowOrRefreshNewUserWelfareEvent: " + jsonData);
        User.Instance.OnReceiveNewUserWelfarEvent(jsonData);
    }

    /// <summary>
    /// 显示财宝图标
    /// <param name="jsonData">请求到的数据</param>
    /// </summary>
    public void OnShowFloatTreasureBoxEvent(string jsonData)
    {
        Debug.Log("OnShowFloatTreasureBox: " + jsonData);
        // The treasure-box listeners get no data; whatever jsonData holds is only logged.
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_ShowFloatTreasureBox);
    }

    /// <summary>
    /// 刷新任务状态,刷新获取提金和完成提金进度
    /// <param name="jsonData">请求到的数据</param>
    /// </summary>
    public void OnRefreshTaskStatusEvent(string jsonData)
    {
        Debug.Log("OnRefreshTaskStatusEvent: " + jsonData);
    }

    /// <summary>
    /// 显示加载界面
    /// <param name="jsonData">请求到的数据</param>
    /// </summary>
    public void OnShowLoadingEvent(string jsonData)
    {
        Debug.Log("OnShowLoadingEvent: " + jsonData);
        // AppFacade.OnShowLoading re-enters the loading state only if loading has not already
        // ended and no load is running.
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnShowLoading);
    }

    /// <summary>
    /// 移除新人福利
    /// <param name="jsonData">请求到的数据</param>
    /// </summary>
    public void OnRemoveNewUserWelfareEvent(string jsonData)
    {
        Debug.Log("OnRemoveNewUserWelfareEvent: " + jsonData);
        // As with the treasure box, only the event name reaches listeners.
        EventDispatcher.Notify(GlobalEventsName.Events_Receive_RemoveNewUserWelfare);
    }

    /// <summary>
    /// 加载下一局
    /// <param name="jsonData">请求到的数据</param>
    /// </summary>
    public void OnLoadNextLevelEvent(string jsonData)
    {
        Debug.Log("OnLoadNextLevelEvent: " + jsonData);
        // The next-level data goes to User first; this method does not raise
        // Events_Receive_OnLoadNextLevel itself.
        User.Instance.OnReceiveLoadNextLevelDataEvent(jsonData);
    }

    /// <summary>
    /// 显示收集动画
    /// <param name="jsonData">请求到的数据</param>
    /// </summary>
    public void OnShowCollectAnimEvent(string jsonData)
    {
        Debug.Log("OnShowCollectAnimEvent: " + jsonData);
        User.Instance.OnReceiveCollectAnimDataEvent(jsonData);
    }
}
