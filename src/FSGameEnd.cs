/*
 * Runs the end of a level. Start ends the level in LevelManager, tells Android, and starts a
 * coroutine. The coroutine shows the success hint and waits 1 s, marks and animates every blocker
 * left in DestroyList, and waits 1 s more. It then destroys one blocker every 0.06 s before
 * calling Finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FSGameEnd : FSBase
{
    public FSGameEnd() : base(FSStateType.FSGameEnd)
    {
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void Start()
    {
        base.Start();

        LevelManager.Instance.OnEndGame();
        AndroidManager.GameClickDisappearFinished();
        AppFacade.Instance.StartCoroutine(DestroyBlockers());
    }

    WaitForSeconds WaitTime = new WaitForSeconds(1f);
    IEnumerator DestroyBlockers()
    {
        EventDispatcher.Notify(GlobalEventsName.Events_ShowHint, ENDestroyHints.enGameSuccess);
        yield return WaitTime;
        List<Blocker> blocker = LevelManager.Instance.DestroyList;
        for (int i = 0; i < blocker.Count; ++i)
        {
            blocker[i].IsMarkDestroy = true;
            blocker[i].PlayAnimation(ENBlockerAnima.enTips);
        }
        yield return WaitTime;

        for (int i = 0; i < blocker.Count; ++i)
        {
            blocker[i].Destroy();
            yield return m_Interval;
        }

        Finish();
    }

    public override void Finish()
    {
        base.Finish();

        // The level is read before the increment: with MaxLevel 5, Android receives 5 and 6 is
        // saved.
        int level = User.Instance.MaxLevel;
        User.Instance.MaxLevel++;
        User.Instance.SavePlayerPrefs();
        AndroidManager.UpgradeLevel(level, LevelManager.Instance.CurLevelCore);
    }
}
