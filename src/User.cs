/*
 * Keeps player state in one shared User: MaxLevel and AllCore are loaded from PlayerPrefs into an
 * in-memory dictionary, and several data structs are parsed from JSON strings. Each OnReceive
 * handler replaces its stored struct with the parsed result, then either notifies a global event
 * through EventDispatcher or calls LevelManager directly. The property setters change only the
 * dictionary, so SavePlayerPrefs must run to write values back. Received guide flags set
 * GuideType, which keeps its last value until it is reassigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class User
{
    static User m_Instance;
    /// <summary>
    /// Returns the last constructed User; if none exists yet, it logs an error and builds one, and
    /// that constructor registers the defaults.
    /// </summary>
    public static User Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Debug.LogError("not new User");
                m_Instance = new User();
            }
            return m_Instance;
        }
    }

    const string s_maxLevel = "MaxLevel";
    const string s_allCore = "AllCore";

    bool m_IsReceivedData = false;

    Dictionary<string, int> m_Data = new Dictionary<string, int>();

    /// <summary>
    /// Each new User replaces the shared instance and loads both stored values into its own fresh
    /// dictionary.
    /// </summary>
    public User()
    {
        m_Instance = this;
        m_IsReceivedData = false;
        TopOffset = AndroidManager.GetTopOffsetValue();

        Init();
    }

    public void Init()
    {
        Register(s_maxLevel, 1, ENPlayerPrefs.enInt);
        Register(s_allCore, 0, ENPlayerPrefs.enInt);
    }

    /// <summary>
    /// Reads the stored int, falling back to defaultv, and writes it back so the key exists
    /// afterward. For enInt, defaultv must be a boxed int or the cast throws. Register the same key
    /// twice on one instance and Dictionary.Add throws, so Init must run only once per instance.
    /// </summary>
    void Register(string key, object defaultv, ENPlayerPrefs enType)
    {
        switch (enType)
        {
            case ENPlayerPrefs.enInt:
                int value = PlayerPrefs.GetInt(key, (int)defaultv);
                PlayerPrefs.SetInt(key, value);
                PlayerPrefs.Save();
                m_Data.Add(key, value);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Writes one value and saves; an unhandled kind still calls Save with nothing changed.
    /// </summary>
    void UpdatePlayerPrefs(string key, object v, ENPlayerPrefs enType)
    {
        switch (enType)
        {
            case ENPlayerPrefs.enInt:
                PlayerPrefs.SetInt(key, (int)v);
                break;
            default:
                break;
        }
        PlayerPrefs.Save();
    }

    public void SavePlayerPrefs()
    {
        UpdatePlayerPrefs(s_maxLevel, MaxLevel, ENPlayerPrefs.enInt);
        UpdatePlayerPrefs(s_allCore, AllCore, ENPlayerPrefs.enInt);
    }

    /// <summary>
    /// Resets the level to 1 and the score to 0, both in memory and in PlayerPrefs.
    /// </summary>
    public void ClearPlayerPrefs()
    {
        MaxLevel = 1;
        AllCore = 0;
        SavePlayerPrefs();
    }

    /// <summary>
    /// Reads memory only and returns 0 if the key is missing, though Init registers it with a
    /// default of 1.
    /// </summary>
    public int MaxLevel
    {
        get
        {
            int value;
            if (m_Data.TryGetValue(s_maxLevel, out value))
                return value;
            return 0;
        }
        // Changes memory only; the new value reaches PlayerPrefs on the next SavePlayerPrefs.
        set
        {
            int oldVal;
            if (m_Data.TryGetValue(s_maxLevel, out oldVal))
                m_Data[s_maxLevel] = value;
            else
                m_Data.Add(s_maxLevel, value);
        }
    }

    public int AllCore
    {
        get
        {
            int value;
            if (m_Data.TryGetValue(s_allCore, out value))
                return value;
            return 0;
        }
        set
        {
            int oldVal;
            if (m_Data.TryGetValue(s_allCore, out oldVal))
                m_Data[s_allCore] = value;
            else
                m_Data.Add(s_allCore, value);
        }
    }

    public int TopOffset { get; set; }

    public bool IsReceivedData
    {
        get { return m_IsReceivedData; }
    }

    public ENGuideType GuideType
    {
        get { return m_GuideType; }
        set { m_GuideType = value; }
    }

    ENGuideType m_GuideType = ENGuideType.enNone;

    #region GameStatus

    GameStatusData m_GameStatusData;

    public GameStatusData GameStatusData
    {
        get { return m_GameStatusData; }
    }

    /// <summary>
    /// Example: JSON with guide_needed set to true makes GuideType enLevel, while false leaves the
    /// previous GuideType unchanged. IsReceivedData becomes true before listeners are notified, so
    /// they can read the new data.
    /// </summary>
    public void OnReceiveGameStatusEvent(string jsonData)
    {
        m_GameStatusData = JsonConvertHelper.Convert<GameStatusData>(jsonData);

        m_IsReceivedData = true;
        if (m_GameStatusData.guide_needed)
        {
            m_GuideType = ENGuideType.enLevel;
        }

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_GameStatus);
    }
    #endregion

    #region CashRedPacket

    CashRedPacketData m_CashRedPacketData;

    public CashRedPacketData CashRedPacketData
    {
        get { return m_CashRedPacketData; }
    }

    public void OnReceiveCashRedPacketEvent(string jsonData)
    {
        m_CashRedPacketData = JsonConvertHelper.Convert<CashRedPacketData>(jsonData);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_CashRedPacket);
    }
    #endregion
    
    #region RefreshCoin

    RefreshCoinData m_RefreshCoinData;

    public RefreshCoinData RefreshCoinData
    {
        get { return m_RefreshCoinData; }
    }

    public void OnReceiveRefreshCoinEvent(string jsonData)
    {
        m_RefreshCoinData = JsonConvertHelper.Convert<RefreshCoinData>(jsonData);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_RefreshCoinValue);
    }
    #endregion

    #region NewUserWelfar

    NewUserWelfarData m_NewUserWelfarData;

    public NewUserWelfarData NewUserWelfarData
    {
        get { return m_NewUserWelfarData; }
    }

    public void OnReceiveNewUserWelfarEvent(string jsonData)
    {
        m_NewUserWelfarData = JsonConvertHelper.Convert<NewUserWelfarData>(jsonData);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_NewUserWelfare);
    }

    #endregion

    #region ShowCashRedPacketProp

    ShowCashRedPacketPropData m_ShowCashRedPacketPropData;

    public ShowCashRedPacketPropData ShowCashRedPacketPropData
    {
        get { return m_ShowCashRedPacketPropData; }
    }

    /// <summary>
    /// Unlike most handlers here, this one sends no global event: it sets the red packet guide when
    /// flagged and passes the flag straight to LevelManager.
    /// </summary>
    public void OnReceiveShowCashRedPacketPropEvent(string jsonData)
    {
        m_ShowCashRedPacketPropData = JsonConvertHelper.Convert<ShowCashRedPacketPropData>(jsonData);
        if (m_ShowCashRedPacketPropData.is_need_guide)
            m_GuideType = ENGuideType.enRedPacket;

        LevelManager.Instance.OnCheckCreateRedPacket(m_ShowCashRedPacketPropData.is_need_guide);
    }

    #endregion

    #region CollectAnimData

    CollectAnimData m_CollectAnimData;

    public CollectAnimData CollectAnimData
    {
        get { return m_CollectAnimData; }
    }

    public void OnReceiveCollectAnimDataEvent(string jsonData)
    {
        m_CollectAnimData = JsonConvertHelper.Convert<CollectAnimData>(jsonData);

        // The int is cast without a range check; for example, 1 becomes enCoin and 2 becomes
        // enRedPacket.
        LevelManager.Instance.OnReceiveCollectAnim((ENCollectType)m_CollectAnimData.type);
    }

    #endregion

    #region LoadNewLevelData

    LoadNextLevelData m_LoadNextLevelData;

    public LoadNextLevelData LoadNextLevelData
    {
        get { return m_LoadNextLevelData; }
    }

    public void OnReceiveLoadNextLevelDataEvent(string jsonData)
    {
        m_LoadNextLevelData = JsonConvertHelper.Convert<LoadNextLevelData>(jsonData);

        EventDispatcher.Notify(GlobalEventsName.Events_Receive_OnLoadNextLevel);
    }

    #endregion
}
