/*
 * Bridges the game to the Android side. Every method calls a static Java method by name on one
 * shared AndroidJavaClass, passing ints, a bool or a string. Only GetTopOffsetValue and GetAdData
 * read a value back, as an int and a string. AppFacade, FSDestroyBlockers and FSGameEnd report
 * progress through these calls. The Java method names are plain strings, so a rename on either
 * side breaks the call only at run time.
 */
using UnityEngine;

/// <summary>
/// The static field initializer builds the Java class handle the first time any member here is
/// used, and every call then reuses it.
/// </summary>
public static class AndroidManager
{
    // 类对象 用法必须为类静态引用外Editor运营可用
    private static AndroidJavaClass PluginClass = new AndroidJavaClass("com.unity.plugin.ReceiveManager");

    /// <summary>
    /// 到个人中心页面
    /// </summary>
    public static void GoToProfilePage()
    {
        PluginClass.CallStatic("goToProfilePage");
    }

    /// <summary>
    /// 到现金红包页面
    /// </summary>
    public static void GoToCashRedPacketPage()
    {
        PluginClass.CallStatic("goToCashRedPacketPage");
    }

    /// <summary>
    /// 到任务页面
    /// </summary>
    public static void GoToTaskPage()
    {
        PluginClass.CallStatic("goToTaskPage");
    }

    /// <summary>
    /// 到新人福利页面
    /// </summary>
    public static void GoToNewUserWelfarePage()
    {
        PluginClass.CallStatic("goToNewUserWelfarePage");
    }

    /// <summary>
    /// 升级等级路线  已过关数,剩余金币数
    /// </summary>
    public static void UpgradeLevel(int level, int score)
    {
        // Sends two ints in this order. FSGameEnd passes the MaxLevel it held before incrementing
        // it, then LevelManager.CurLevelCore.
        PluginClass.CallStatic("upgradeLevel", level, score);
    }

    /// <summary>
    /// 点击现金转盘
    /// </summary>
    public static void ClickCashRedPacket()
    {
        PluginClass.CallStatic("onClickCashRedPacket");
    }

    /// <summary>
    /// 点击财宝图标
    /// </summary>
    public static void ClickFloatTreasureBox()
    {
        PluginClass.CallStatic("onClickFloatTreasureBox");
    }

    /// <summary>
    /// 通知游戏开始
    /// </summary>
    public static void OnStartGame(bool isRestartGame)
    {
        PluginClass.CallStatic("onStartGame", isRestartGame);
    }

    /// <summary>
    /// 初始化完毕
    /// </summary>
    public static void InitFinished()
    {
        // The Java name is onUnityInitFinished. AppFacade.OnStart calls this just before it
        // switches into the loading state.
        PluginClass.CallStatic("onUnityInitFinished");
    }

    /// <summary>
    /// 点击金币动画
    /// </summary>
    public static void ClickCoinValue()
    {
        PluginClass.CallStatic("onClickCoinValue");
    }

    /// <summary>
    /// 点击消除
    /// </summary>
    public static void ClickDisappear(int count)
    {
        // FSDestroyBlockers passes the number of blockers in the destroy list each time blockers
        // are cleared.
        PluginClass.CallStatic("onClickDisappear", count);
    }
    /// <summary>
    /// 上方偏移大小
    /// </summary>
    /// <returns></returns>
    public static int GetTopOffsetValue()
    {
        // CallStatic<int> reads the Java method's return value back as an int.
        return PluginClass.CallStatic<int>("getTopOffsetValue");
    }
    /// <summary>
    /// 游戏重新开始弹窗通知
    /// </summary>
    public static void RestartAlertShow()
    {
        PluginClass.CallStatic("onRestartAlertShow");
    }

    /// <summary>
    /// 游戏重新开始
    /// </summary>
    public static void ClickRestartGame()
    {
        PluginClass.CallStatic("onClickRestartGame");
    }

    /// <summary>
    /// 游戏继续
    /// </summary>
    public static void ClickContinueGame()
    {
        PluginClass.CallStatic("onClickContinueGame");
    }

    /// <summary>
    /// 初始化Loading动画结束
    /// </summary>
    public static void LoadingFinished()
    {
        PluginClass.CallStatic("onLoadingFinished");
    }

    /// <summary>
    /// 显示新手引导
    /// </summary>
    public static void NewUserGuideShow()
    {
        PluginClass.CallStatic("onNewUserGuideShow");
    }

    /// <summary>
    /// 隐藏新手引导
    /// </summary>
    public static void NewUserGuideHide()
    {
        PluginClass.CallStatic("onNewUserGuideHide");
    }

    /// <summary>
    /// 点击消除动画完毕
    /// </summary>
    public static void GameClickDisappearFinished()
    {
        // FSGameEnd.Start sends this once a level's end sequence begins.
        PluginClass.CallStatic("onGameClickDisappearFinished");
    }

    /// <summary>
    /// unity开始加载资源
    /// </summary>
    public static void StartLoading()
    {
        PluginClass.CallStatic("onStartLoading");
    }

    /// <summary>
    /// 崩溃通知
    /// </summary>
    public static void ThrowException(string errorMsg)
    {
        // The Java method is onUnityCrash, which does not follow the C# name. Nothing is thrown
        // here.
        PluginClass.CallStatic("onUnityCrash", errorMsg);
    }

    /// <summary>
    /// 设置金币icon位置
    /// </summary>
    public static void SetCoinIconPosition(int x, int y)
    {
        PluginClass.CallStatic("setCoinIconPosition", x, y);
    }

    /// <summary>
    /// 获取广告数据
    /// </summary>
    public static string GetAdData()
    {
        // Returns whatever string the Java method returns; any parsing is left to the caller.
        return PluginClass.CallStatic<string>("getAdData");
    }
}
