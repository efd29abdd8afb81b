/*
 * Runs one round of a tap-to-clear block game. InitLevelData picks a layout and a target score.
 * OnPrepareGame then goes through SwitchState from prepare to the fly state, and CheckFly moves
 * the camera to the origin on each fixed update and calls OnStartGame when it arrives. A tap finds
 * the connected group of same-ID blocks, scores it, orders it column by column in Sort, and hands
 * it to the FSManager destroy state. m_DestroyList and m_DestroyCols are shared buffers: the
 * guide, taps and EndGame each refill them, and other code reads them through DestroyList and
 * DestroyCols.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager
{
    private static LevelManager m_Instance;//实例对象
    /// <summary>
    /// Returns the instance the constructor stored. If none exists yet, it logs an error and
    /// constructs one, which also registers the slider listener and builds a new map.
    /// </summary>
    public static LevelManager Instance
    {
        get 
        {
            if(m_Instance == null)
            {
                Debug.LogError("not new LevelManager");
                m_Instance = new LevelManager();
            }
            return LevelManager.m_Instance; 
        }
    }

    private const int DES_SCORE = 5;//每个有效消除块的得分
    private const int LEVEL_LINE = 25;//达标的关卡数线

    private const int LEVEL_BASE_CORE1 = 800;//达标前计算关卡目标分数
    private const int LEVEL_BASE_CORE2 = 35000;//达标后计算关卡目标分数

    private System.Random m_Random;//随机数

    /// <summary>
    /// A value of -1 means no layout has been chosen yet. The first choice is random, and each
    /// later one steps to the next layout.
    /// </summary>
    private int m_LevelDataIdx = -1;//当前关卡地图idx
    private bool m_IsFlyMap = false;//是否在飞地图
    private Vector3 m_FlyDir = Vector3.zero;//飞地图方向向量
    private bool m_IsRePlay = false;//是否是刚重玩游戏

    private Blocker m_RedPacketBlocker = null;//等待发放的红包块

    private int m_CurLevelCore = 0;//当前关卡得分

    public Blocker RedPacketBlocker
    {
        get { return m_RedPacketBlocker; }
    }

    public int CurLevelCore
    {
        get { return m_CurLevelCore; }
    }

    private int m_CurLevelStep = 0;//当前关卡步骤

    public int CurLevelStep
    {
        get { return m_CurLevelStep; }
    }

    private int m_CurLevelTargetCore = 0;//当前关卡目标分数

    public int CurLevelTargetCore
    {
        get { return m_CurLevelTargetCore; }
    }

    private bool m_CurLevelTargetSuccess;//当前关卡是否达标

    public bool CurLevelTargetSuccess
    {
        get { return m_CurLevelTargetSuccess; }
        set { m_CurLevelTargetSuccess = value; }
    }

    private ENPlayState m_PlayState;//游戏玩法状态

    public ENPlayState PlayState
    {
        get { return m_PlayState; }
    }

    private TiledMap m_Map;//游戏地图

    public TiledMap Map
    {
        get { return m_Map; }
    }

    private List<Blocker> m_AllBlockers = new List<Blocker>();//当前地图所有方块

    private List<Blocker> m_DestroyList = new List<Blocker>();//要被删除的方块序列

    public List<Blocker> DestroyList
    {
        get { return m_DestroyList; }
    }

    /// <summary>
    /// Columns touched by the current group, filled alongside m_DestroyList by CheckSameTiled. Each
    /// column appears once when the list starts empty.
    /// </summary>
    private List<int> m_DestroyCols = new List<int>();

    public List<int> DestroyCols
    {
        get { return m_DestroyCols; }
    }

    private Vector3 m_FlyEnd = Vector3.zero;//飞地图结束位置

    public Vector3 FlyEnd
    {
        get { return m_FlyEnd; }
    }

    private Vector3 m_FlyCoinStart = Vector3.zero;//金币飞行开始位置

    public Vector3 FlyCoinStart
    {
        get { return m_FlyCoinStart; }
    }


    private Vector3 m_FlyCoinEnd = Vector3.zero;//金币飞行结束位置

    public Vector3 FlyCoinEnd
    {
        get { return m_FlyCoinEnd; }
    }


    private Vector3 m_FlyRedPacketEnd = Vector3.zero;//红包飞行结束位置

    public Vector3 FlyRedPacketEnd
    {
        get { return m_FlyRedPacketEnd; }
    }

    //删除的一块，左右相连，按列保存
    private Dictionary<int, List<Blocker>> m_colsGroup = new Dictionary<int, List<Blocker>>();
    /// <summary>
    /// Keys of m_colsGroup in first-seen order; Sort sorts them to fix the order of the columns.
    /// </summary>
    private List<int> m_keys = new List<int>();


    /// <summary>
    /// The listener is registered by method name, so renaming OnReceiveSliderRectPos breaks
    /// delivery. ResetRandom must run before any RandomRange call.
    /// </summary>
    public LevelManager()
    {
        //注册消息
        EventDispatcher.AddListener(GlobalEventsName.Events_SendSliderRectPos, this, "OnReceiveSliderRectPos");
        m_Instance = this;
        // The reference is not kept; StartGame and OnUpdate reach a touch helper through
        // TiledMapTouchHelper.Instance.
        new TiledMapTouchHelper();
        m_Map = new TiledMap();
        m_LevelDataIdx = -1;
        m_IsRePlay = false;
        ResetRandom();
    }

    /// <summary>
    /// A finalizer runs only when the garbage collector finalizes the object, so the listener stays
    /// registered until then.
    /// </summary>
    ~LevelManager()
    {
        //移除消息监听
        EventDispatcher.RemoveListener(GlobalEventsName.Events_SendSliderRectPos, this, "OnReceiveSliderRectPos");
    }

    /// <summary>
    /// 初始化关卡数据
    /// </summary>
    public void InitLevelData()
    {
        m_CurLevelTargetSuccess = false;
        m_CurLevelCore = 0;
        m_CurLevelStep = 0;
        m_RedPacketBlocker = null;
        if (User.Instance.MaxLevel <= LEVEL_LINE)//未达标
        {
            m_CurLevelTargetCore = LEVEL_BASE_CORE1 * User.Instance.MaxLevel + (User.Instance.MaxLevel - 1) * LEVEL_LINE * User.Instance.MaxLevel;
        }
        else//达标
        {
            m_CurLevelTargetCore = LEVEL_BASE_CORE2 + (User.Instance.MaxLevel - LEVEL_LINE) * 2000 + 10 * (User.Instance.MaxLevel - LEVEL_LINE) * (User.Instance.MaxLevel - LEVEL_LINE - 1);
        }
        if (User.Instance.GuideType == ENGuideType.enLevel)
        {
            m_LevelDataIdx = 0;
        }
        else
        {
            if (m_LevelDataIdx == -1)
                m_LevelDataIdx = RandomRange(0, ResourceManager.Instance.LevelDatas.Count);
            else
            {
                m_LevelDataIdx += 1;
                m_LevelDataIdx = m_LevelDataIdx % ResourceManager.Instance.LevelDatas.Count;
            }
        }
        m_Map.Init(ResourceManager.Instance.LevelDatas[m_LevelDataIdx]);
    }

    /// <summary>
    /// 重置随机种子
    /// </summary>
    private void ResetRandom()
    {
        // Seeds a separate System.Random from Unity's generator, so layout and red packet picks
        // share one stream.
        int seed = UnityEngine.Random.Range(566, int.MaxValue);
        m_Random = new System.Random(seed);
    }

    /// <summary>
    /// 返回范围内的随机数
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public int RandomRange(int min, int max)
    {
        return m_Random.Next(min, max);
    }

    /// <summary>
    /// 做好游戏准备
    /// </summary>
    public void OnPrepareGame()
    {
        SwitchState(ENPlayState.enPerpare);
    }

    /// <summary>
    /// 开启游戏
    /// </summary>
    public void OnStartGame()
    {
        SwitchState(ENPlayState.enPlay);
    }

    /// <summary>
    /// 结束游戏
    /// </summary>
    public void OnEndGame()
    {
        SwitchState(ENPlayState.enEnd);
    }

    /// <summary>
    /// 状态切换
    /// </summary>
    /// <param name="state"></param>
    private void SwitchState(ENPlayState state)
    {
        m_PlayState = state;
        switch (state)
        {
            case ENPlayState.enPerpare:
                PrepareGame();
                break;
            case ENPlayState.enFlayAnim:
                FlyAnima();
                break;
            case ENPlayState.enPlay:
                StartGame();
                break;
            case ENPlayState.enEnd:
                EndGame();
                break;
        }
    }

    /// <summary>
    /// 准备游戏
    /// </summary>
    private void PrepareGame()
    {
        EventDispatcher.Notify(GlobalEventsName.Events_EnterGame);
        // Starts the camera 10.8 units right of the origin, which is the distance CheckFly later
        // covers.
        CameraManager.Instance.Camera2D.transform.localPosition = Vector3.right * 10.8f;
        m_Map.Create();
        SwitchState(ENPlayState.enFlayAnim);
    }

    /// <summary>
    /// 地图入场飞行动画
    /// </summary>
    private void FlyAnima()
    {
        m_IsFlyMap = true;
        m_FlyDir = (Vector3.zero - CameraManager.Instance.Camera2D.transform.localPosition).normalized;
    }

    /// <summary>
    /// 开启游戏
    /// </summary>
    private void StartGame()
    {
        FSManager.Instance.Init();
        TiledMapTouchHelper.Instance.Init();
        //为新用户显示引导动画
        if (User.Instance.GuideType == ENGuideType.enLevel)
        {
            AppFacade.Instance.StartCoroutine(WaitShowGuide());
        }
        else//从第二关开始检测是否无块可消除,无块可消除则提示
        {
            MatchTipsManager.Instance.Start();
        }

        AndroidManager.OnStartGame(m_IsRePlay);
        m_IsRePlay = false;
    }

    /// <summary>
    /// Defers TryShowGuide by 0.01 s of scaled time on the AppFacade coroutine runner.
    /// </summary>
    IEnumerator WaitShowGuide()
    {
        yield return new WaitForSeconds(0.01f);
        TryShowGuide();
    }

    /// <summary>
    /// 结束游戏
    /// </summary>
    private void EndGame()
    {
        Tiled[] tileds = m_Map.TiledArray;
        m_DestroyList.Clear();
        for (int i = 0; i < tileds.Length; i++)
        {
            if (tileds[i] != null && tileds[i].Blocker != null)
            {
                m_DestroyList.Add(tileds[i].Blocker);
            }
        }
        Sort();
    }

    /// <summary>
    /// 飞行地图
    /// </summary>
    private void CheckFly()
    {
        //检测是否在飞地图
        if (m_IsFlyMap)
        {
            // At 15 units per second with a 0.02 s step, each step moves 0.3, so the 10.8 start
            // offset takes 36 steps; Time.deltaTime inside a fixed update is the fixed step.
            float dis_speed = 15f;
            Vector3 pos = CameraManager.Instance.Camera2D.transform.localPosition;
            float distance = Vector2.Distance(pos, Vector3.zero);
            if (!Utils.IsZero(distance))
            {
                float deltaX = dis_speed * Time.deltaTime;
                Vector3 targetPos = pos + m_FlyDir * deltaX;
                // When the step would pass the origin, the camera lands exactly on it instead of
                // overshooting.
                if (deltaX >= distance)
                {
                    targetPos = Vector3.zero;
                }
                CameraManager.Instance.Camera2D.transform.localPosition = targetPos;
            }
            distance = Vector2.Distance(CameraManager.Instance.Camera2D.transform.localPosition, Vector3.zero);
            // Clearing the flag here means OnStartGame runs once per fly. Vector2.Distance ignores
            // z, so only x and y decide arrival.
            if (Utils.IsZero(distance))
            {
                CameraManager.Instance.Camera2D.transform.localPosition = Vector3.zero;
                m_IsFlyMap = false;
                OnStartGame();
            }
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void OnUpdate()
    {
        // Touch input is polled only in the play state, so taps during the fly-in are ignored.
        if(m_PlayState == ENPlayState.enPlay)
        {
            TiledMapTouchHelper.Instance.OnUpdate();
        }
    }

    public void OnFixedUpdate()
    {
        // Runs in every state; CheckFly does nothing unless a fly is in progress.
        CheckFly();
        FallingManager.Instance.Tick();
        MatchTipsManager.Instance.Tick();
    }

    /// <summary>
    /// CheckEnd gives a tile position or -1. A group of fewer than 2 shows nothing but leaves the
    /// shared lists filled. The guide event carries the group's first block and true.
    /// </summary>
    public void TryShowGuide()
    {
        int guidePos = m_Map.CheckEnd();
        if (guidePos != -1)
        {
            Tiled tiled = m_Map.GetTiled(guidePos);
            if (tiled == null || tiled.Blocker == null)
            {
                return;
            }
            m_DestroyList.Clear();
            m_DestroyCols.Clear();
            CheckSameTiled(tiled, m_DestroyList, m_DestroyCols);
            if (m_DestroyList.Count < 2)
            {
                return;
            }
            EventDispatcher.Notify(GlobalEventsName.Events_ShowGuide, new object[] { m_DestroyList[0], true });
            AndroidManager.NewUserGuideShow();
        }
    }

    /// <summary>
    /// 尝试删除
    /// </summary>
    /// <param name="blocker"></param>
    public void TryDestroy(Tiled tiled)
    {
        // Any tap, valid or not, stops the idle-tips timer.
        MatchTipsManager.Instance.Stop();
        //选择有效方块
        if (tiled == null || tiled.Blocker == null)
        {
            return;
        }
        //如果点击到了红包块
        if (tiled.Blocker.IsHasRedPacket)
        {
            // Tapping a red packet only consumes the packet: no group is found, no step is counted
            // and the pending reference is cleared.
            m_RedPacketBlocker = null;
            tiled.Blocker.DestroyRedPacket();
            return;
        }
        m_DestroyList.Clear();
        m_DestroyCols.Clear();
        CheckSameTiled(tiled, m_DestroyList, m_DestroyCols);//检测周围块
        //判断至少2块
        if (m_DestroyList.Count < 2)
        {
            m_DestroyList.Clear();
            m_DestroyCols.Clear();
            return;
        }
        //设定关卡步骤
        m_CurLevelStep += 1;
        DestroyBlockers();//开始删除
    }

    /// <summary>
    /// 检测相同的块
    /// </summary>
    /// <param name="tiled"></param>
    /// <param name="blockers"></param>
    /// <param name="cols"></param>
    public void CheckSameTiled(Tiled tiled, List<Blocker> blockers, List<int> cols)
    {
        blockers.Add(tiled.Blocker);
        cols.Add(tiled.Col);
        int blockerid = tiled.Blocker.ID;
        CheckLeft(tiled, blockerid, blockers, cols);//左
        CheckRight(tiled, blockerid, blockers, cols);//右
        CheckBottom(tiled, blockerid, blockers, cols);//下
        CheckTop(tiled, blockerid, blockers, cols);//上
    }

    /// <summary>
    /// 检测左侧块
    /// </summary>
    /// <param name="tiled"></param>
    /// <param name="blockerid"></param>
    /// <param name="blockers"></param>
    /// <param name="cols"></param>
    private void CheckLeft(Tiled tiled, int blockerid, List<Blocker> blockers, List<int> cols)
    {
        Tiled leftTiled = tiled.GetNeighborLeft();
        // The Contains check on the shared list stops revisits and is what ends the recursion.
        if (leftTiled == null || leftTiled.Blocker == null || blockers.Contains(leftTiled.Blocker))
        {
            return;
        }

        int leftId = leftTiled.Blocker.ID;
        if (leftId != blockerid)
        {
            return;
        }

        blockers.Add(leftTiled.Blocker);
        // Several blocks can share a column, so each column is recorded once.
        if (!cols.Contains(leftTiled.Col))
        {
            cols.Add(leftTiled.Col);
        }
        CheckLeft(leftTiled, leftId, blockers, cols);
        CheckBottom(leftTiled, leftId, blockers, cols);
        CheckTop(leftTiled, leftId, blockers, cols);
    }

    /// <summary>
    /// 检测右侧块
    /// </summary>
    /// <param name="tiled"></param>
    /// <param name="blockerid"></param>
    /// <param name="blockers"></param>
    /// <param name="cols"></param>
    private void CheckRight(Tiled tiled, int blockerid, List<Blocker> blockers, List<int> cols)
    {
        Tiled rightTiled = tiled.GetNeighborRight();
        if (rightTiled == null || rightTiled.Blocker == null || blockers.Contains(rightTiled.Blocker))
        {
            return;
        }

        int rightId = rightTiled.Blocker.ID;
        if (rightId != blockerid)
        {
            return;
        }

        blockers.Add(rightTiled.Blocker);
        if (!cols.Contains(rightTiled.Col))
        {
            cols.Add(rightTiled.Col);
        }
        CheckRight(rightTiled, rightId, blockers, cols);
        CheckBottom(rightTiled, rightId, blockers, cols);
        CheckTop(rightTiled, rightId, blockers, cols);
    }

    /// <summary>
    /// 检测下侧块
    /// </summary>
    /// <param name="tiled"></param>
    /// <param name="blockerid"></param>
    /// <param name="blockers"></param>
    /// <param name="cols"></param>
    private void CheckBottom(Tiled tiled, int blockerid, List<Blocker> blockers, List<int> cols)
    {
        Tiled bottomTiled = tiled.GetNeighborBottom();
        if (bottomTiled == null || bottomTiled.Blocker == null || blockers.Contains(bottomTiled.Blocker))
        {
            return;
        }

        int bottomId = bottomTiled.Blocker.ID;
        if (bottomId != blockerid)
        {
            return;
        }

        blockers.Add(bottomTiled.Blocker);
        if (!cols.Contains(bottomTiled.Col))
        {
            cols.Add(bottomTiled.Col);
        }
        CheckLeft(bottomTiled, bottomId, blockers, cols);
        CheckRight(bottomTiled, bottomId, blockers, cols);
        CheckBottom(bottomTiled, bottomId, blockers, cols);
    }

    /// <summary>
    /// 检测上侧块
    /// </summary>
    /// <param name="tiled"></param>
    /// <param name="blockerid"></param>
    /// <param name="blockers"></param>
    /// <param name="cols"></param>
    private void CheckTop(Tiled tiled, int blockerid, List<Blocker> blockers, List<int> cols)
    {
        Tiled topTiled = tiled.GetNeighborTop();
        if (topTiled == null || topTiled.Blocker == null || blockers.Contains(topTiled.Blocker))
        {
            return;
        }

        int topId = topTiled.Blocker.ID;
        if (topId != blockerid)
        {
            return;
        }

        blockers.Add(topTiled.Blocker);
        if (!cols.Contains(topTiled.Col))
        {
            cols.Add(topTiled.Col);
        }
        CheckLeft(topTiled, topId, blockers, cols);
        CheckRight(topTiled, topId, blockers, cols);
        CheckTop(topTiled, topId, blockers, cols);
    }

    /// <summary>
    /// 开始删除
    /// </summary>
    private void DestroyBlockers()
    {
        for (int i = 0; i < m_DestroyList.Count; i++)
        {
            m_DestroyList[i].IsMarkDestroy = true;
        }
        //每个有效消除块的分数
        int destroyCore = DES_SCORE * m_DestroyList.Count * m_DestroyList.Count;
        User.Instance.AllCore += destroyCore;
        m_CurLevelCore += destroyCore;
        Sort();//排序，备开始删除使用

        FSManager.Instance.Start(FSStateType.FSDestroyBlockers);
	}

    /// <summary>
    /// 重玩游戏
    /// </summary>
    public void ReplayGame()
    {
        m_IsRePlay = true;
        m_Map.OnDestroy();
        m_RedPacketBlocker = null;
        AppFacade.Instance.SwitchState(ENState.enGamePlay);
    }

    //排序，先a列从下到上，再a列左到右
    private void Sort()
    {
        m_keys.Clear();
        m_colsGroup.Clear();

        for (int i = 0; i < m_DestroyList.Count; i++)
        {
            if (m_DestroyList[i].SelfTiled != null)
            {
                int col = m_DestroyList[i].SelfTiled.Col;
                List<Blocker> blockers;

                if (!m_colsGroup.TryGetValue(col, out blockers))
                {
                    blockers = new List<Blocker>();
                    m_colsGroup.Add(col, blockers);
                    m_keys.Add(col);
                }

                blockers.Add(m_DestroyList[i]);
            }
        }
        Utils.QuickSort(m_keys, 0, m_keys.Count - 1);
        m_DestroyList.Clear();
        for (int i = 0; i < m_keys.Count; i++)
        {
            List<Blocker> tmp;
            if (m_colsGroup.TryGetValue(m_keys[i], out tmp))
            {
                QuickSortByRow(tmp, 0, tmp.Count - 1);
                m_DestroyList.AddRange(tmp);
            }
        }
    }

    /// <summary>
    /// Partitions around list[low]: i stops at a row not greater than the pivot and j at a row not
    /// smaller. The break checks keep both inside low..high, and the pivot is then swapped into
    /// position j before each side is sorted.
    /// </summary>
    private void QuickSortByRow(List<Blocker> list, int low, int high)
    {
        if (high <= low)
            return;

        int i = low, j = high + 1;
        int key = list[low].SelfTiled.Row;
        while (true)
        {
            while (list[++i].SelfTiled.Row > key)
                if (i == high) break;
            while (list[--j].SelfTiled.Row < key)
                if (j == low) break;
            if (i < j)
            {
                Blocker tmp = list[i];
                list[i] = list[j];
                list[j] = tmp;
            }
            else
                break;
        }

        Blocker t = list[low];
        list[low] = list[j];
        list[j] = t;
        QuickSortByRow(list, low, j - 1);
        QuickSortByRow(list, j + 1, high);


    }

    /// <summary>
    /// 接收滑动条的位置
    /// </summary>
    /// <param name="scorepos"></param>
    public void OnReceiveSliderRectPos(Vector3 scorepos, Vector3 coinStart, Vector3 coinFlyEnd, Vector3 redPacketEnd)
    {
        m_FlyEnd = scorepos;
        m_FlyCoinStart = coinStart;
        m_FlyCoinEnd = coinFlyEnd;
        m_FlyRedPacketEnd = redPacketEnd;
    }

    /// <summary>
    /// 生成一个红包
    /// </summary>
    public void OnCheckCreateRedPacket(bool needGuide)
    {
        if (m_RedPacketBlocker != null)
            return;
        Tiled[] tiledArray = m_Map.TiledArray;
        m_AllBlockers.Clear();
        for (int i = 0, lenI = tiledArray.Length; i < lenI; i++)
        {
            if (tiledArray[i] != null && tiledArray[i].Blocker != null && !tiledArray[i].Blocker.IsMarkDestroy)
                m_AllBlockers.Add(tiledArray[i].Blocker);
        }
        if (m_AllBlockers.Count == 0)
            return;
        int index = RandomRange(0, m_AllBlockers.Count);
        m_RedPacketBlocker = m_AllBlockers[index];
        m_RedPacketBlocker.CreateRedPacket();
        if (needGuide && !FSManager.Instance.IsReconnection)
        {
            EventDispatcher.Notify(GlobalEventsName.Events_ShowGuide, new object[] { m_RedPacketBlocker, false });
            EventDispatcher.Notify(GlobalEventsName.Events_ShowGuideBG, m_RedPacketBlocker);
        }
    }

    /// <summary>
    /// 接收收集
    /// </summary>
    public void OnReceiveCollectAnim(ENCollectType type)
    {
        // The pooled object must carry a FlyCoins component; it starts at the coin start position
        // whatever the type.
        var ob = ResourcePool.Instance.Pop(GlobalResPath.FlyCoinPath);
        FlyCoins flyCoin = ob.GetComponent<FlyCoins>();
        ob.SetActive(true);
        ob.transform.position = m_FlyCoinStart;
        // Any other type falls back to the coin icon and target.
        int iconId = (int)ENIconId.enCoin;
        Vector3 end = m_FlyCoinEnd;

        switch (type)
        {
            case ENCollectType.enCoin:
                iconId = (int)ENIconId.enCoin;
                end = m_FlyCoinEnd;
                break;
            case ENCollectType.enRedPacket:
                iconId = (int)ENIconId.enRedPacket;
                end = m_FlyRedPacketEnd;
                break;
            default:
                break;
        }
        Debug.Log("OnReceiveCollectAnim:" + type);
        flyCoin.InitAnimation(iconId, end);
    }
}
