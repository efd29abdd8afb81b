/*
 * Lazily created singleton that owns the game's top-level flow. Its private constructor creates
 * the managers and subscribes to three Android-driven events. OnStart receives the launch object
 * and its Launch component; it wires the camera and audio, tells Android that Unity is ready, and
 * enters the loading state. SwitchState starts loading only while no load is marked in progress,
 * and for gameplay it either enters fresh or re-enters. OnLoadNextLevel plays a coin burst and
 * re-enters gameplay 1.2 s later. All coroutines run on the Launch component, so OnStart must be
 * called before any StartCoroutine call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppFacade
{
    private static AppFacade m_Instance;
    public static AppFacade Instance
    {
        get
        {
            if(m_Instance == null)
            {
                m_Instance = new AppFacade();
            }
            return m_Instance;
        }
    }

    private GameObject m_LaunchObj;
    private Launch m_Launch;

    private bool m_IsLoading;
    public bool IsLoading
    {
        get { return m_IsLoading; }
        set { m_IsLoading = value; }
    }
    private bool m_IsLoadingEnd;
    public bool IsLoadingEnd
    {
        get { return m_IsLoadingEnd; }
        set { m_IsLoadingEnd = value; }
    }

    private LoadingState m_LoadingState;
    private StartGameState m_StartGameState;


    private AppFacade()
    {
        // 实例化Managers
        new User();
        // Each manager is constructed and the reference is dropped here; later code reaches the
        // managers only through their Instance properties.
        new ResourceManager();
        new LevelManager();
        new BlockerManager();
        new FSManager();
        new FallingManager();
        new MatchTipsManager();
        new CameraManager();
        new ResourcePool();
        new AudioManager();

        // Handlers are named by string, so these strings must stay identical to the public method
        // names below.
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_GameStatusFailure, this,"OnGameStatusFailure");
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnShowLoading, this, "OnShowLoading");
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_OnLoadNextLevel, this, "OnLoadNextLevel");
    }

    ~AppFacade()
    {
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_GameStatusFailure, this,"OnGameStatusFailure");
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnShowLoading, this, "OnShowLoading");
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_OnLoadNextLevel, this, "OnLoadNextLevel");
    }

    public void Init()
    {

    }

    public void OnStart(GameObject obj, Launch launch)
    {
        m_LaunchObj = obj;
        m_Launch = launch;

        m_IsLoading = false;
        m_IsLoadingEnd = false;

        // GameObject.Find returns null when no active object has this name, so the scene needs an
        // active object called 2DCamera.
        GameObject camera = GameObject.Find("2DCamera");
        CameraManager.Instance.Attach(camera.GetComponent<Camera>());

        // The Sound child must carry at least two AudioSource components; the first and the second
        // go to AudioManager.Init in that order.
        AudioSource[] audioSources = obj.transform.Find("AudioRoot").Find("Sound").GetComponents<AudioSource>();
        AudioManager.Instance.Init(audioSources[0], audioSources[1]);


        AndroidManager.InitFinished();
        SwitchState(ENState.enLoading);
    }
    public void OnUpdate()
    {
        LevelManager.Instance.OnUpdate();
    }
    public void OnFixedUpdate()
    {
        LevelManager.Instance.OnFixedUpdate();
    }
    public void OnLateUpdate()
    {
    }
    public void OnDestroy()
    {

    }

    #region 状态切换
    public void SwitchState(ENState state)
    {
        switch (state)
        {
            case ENState.enLoading:
                // A second loading request is ignored while m_IsLoading is true.
                // OnGameStatusFailure clears the flag so that the next OnShowLoading can start
                // loading again.
                if (!m_IsLoading)
                {
                    if (m_LoadingState == null)
                    {
                        m_LoadingState = new LoadingState();
                    }
                    m_IsLoading = true;
                    m_LoadingState.OnEnter();
                }
                break;
            case ENState.enGamePlay:
                // 第一次打开正常进入
                if(m_StartGameState == null)
                {
                    m_StartGameState = new StartGameState();
                    m_StartGameState.OnEnter();
                }
                else
                {
                    // 不是第一次进入，则直接再次加载一次
                    m_StartGameState.OnReenter();
                    
                }
                break;
            default:
                break;

        }
    }
    #endregion

    #region 协程
    public Coroutine StartCoroutine(System.Collections.IEnumerator enumerator)
    {
        return m_Launch.StartCoroutine(enumerator);
    }
    #endregion

    #region 事件监听
    /// <summary>
    /// 请求关卡数据失败事件
    /// </summary>
    public void OnGameStatusFailure()
    {
        Debug.Log("unity:OnGameStatusFailure:----->>>end:"+ m_IsLoadingEnd);
        if (!m_IsLoadingEnd)
        {
            m_IsLoading = false;
            // Stopping every coroutine on Launch also stops any WaitNext or state coroutine that
            // is still running.
            m_Launch.StopAllCoroutines();
        }
    }

    /// <summary>
    /// 显示加载界面
    /// </summary>
    public void OnShowLoading()
    {
        Debug.Log("unity:OnShowLoading:----->>>"+ m_IsLoading + " end:"+m_IsLoadingEnd);
        if (!m_IsLoadingEnd)
        {
            SwitchState(ENState.enLoading);
        }
    }

    /// <summary>
    /// 加载下一局
    /// </summary>
    public void OnLoadNextLevel()
    {
        GameObject obj = ResourcePool.Instance.Pop(GlobalResPath.FlyCoinPath);
        FlyCoins flyCoins = obj.GetComponent<FlyCoins>();
        obj.SetActive(true);
        obj.transform.position = LevelManager.Instance.FlyCoinStart;
        // The coins fly from the level's start point to its end point.
        flyCoins.InitAnimation((int)ENIconId.enCoin, LevelManager.Instance.FlyCoinEnd);

        StartCoroutine(WaitNext());
    }

    /// <summary>
    /// 加载到下一局
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitNext()
    {
        // The next round starts 1.2 s after the coin burst begins, whatever point the burst has
        // reached.
        yield return new WaitForSeconds(1.2f);
        SwitchState(ENState.enGamePlay);

    }
    #endregion
}
