/*
 * Event names used as keys with EventDispatcher. The Events_Receive_ names cover notices that come
 * from the Android side, several of them raised by ReceiveEventManager. The fields are mutable
 * static strings, so reassigning one changes the key that every later use sees.
 */
using UnityEngine;

public class GlobalEventsName
{
    public static string Events_ShowHint = "Events_ShowHint";
    public static string Events_EnterGame = "Events_EnterGame";
    public static string Events_QuitGame = "Events_QuitGame";
    public static string Events_ShowGuide = "Events_ShowGuide";
    public static string Events_ShowGuideBG = "Events_ShowGuideBG";
    public static string Events_CloseGuide = "Events_CloseGuide";
    public static string Events_StartLoading = "Events_StartLoading";
    public static string Events_EndLoading = "Events_EndLoading";

    public static string Events_DestroyBlocker = "Events_DestroyBlocker";

    /// <summary>
    /// The value lacks the Events_ prefix that the field name carries, and only the value is passed
    /// to the dispatcher.
    /// </summary>
    public static string Events_SendSliderRectPos = "SendSliderRectPos";

    public static string Events_Receive_GameStatus = "Events_Receive_GameStatus";
    public static string Events_Receive_CashRedPacket = "Events_Receive_CashRedPacket";
    public static string Events_Receive_ShowCashRedPacketProp = "Events_Receive_ShowCashRedPacketProp";
    public static string Events_Receive_RefreshCoinValue = "Events_Receive_RefreshCoinValue";
    public static string Events_Receive_NewUserWelfare = "Events_Receive_NewUserWelfare";
    public static string Events_Receive_RemoveNewUserWelfare = "Events_Receive_RemoveNewUserWelfare";
    public static string Events_Receive_ShowFloatTreasureBox = "Events_Receive_ShowFloatTreasureBox";
    /// <summary>
    /// ReceiveEventManager raises this when a level-data request fails, and
    /// AppFacade.OnGameStatusFailure handles it.
    /// </summary>
    public static string Events_Receive_GameStatusFailure = "Events_Receive_GameStatusFailure";

    public static string Events_Receive_OnShowLoading = "Events_Receive_OnShowLoading";
    public static string Events_Receive_OnLoadNextLevel = "Events_Receive_OnLoadNextLevel";
}
