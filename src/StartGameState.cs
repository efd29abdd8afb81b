/*
 * Entering or re-entering this state sets up a new level and starts its preparation sequence.
 */
using UnityEngine;


public class StartGameState
{
    public void OnEnter()
    {
        OnReenter();
    }

    public void OnReenter()
    {
        //准备关卡
        LevelManager.Instance.InitLevelData();
        LevelManager.Instance.OnPrepareGame();
    }
}
