/*
 * Clears the blockers that LevelManager has queued in DestroyList. Start records the tiles of
 * those blockers, then a coroutine on AppFacade destroys one blocker every 0.06 s. Finish sends a
 * score icon flying from each recorded tile and sets the level's target flag once the user's cores
 * reach the target. It then picks a sound and hint by count, tells Android and EventDispatcher
 * listeners, and lets FSBase advance the state machine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FSDestroyBlockers : FSBase
{
    private List<Tiled> m_DestroyTileds = new List<Tiled>();

    public FSDestroyBlockers() : base(FSStateType.FSDestroyBlockers)
    {
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void Start()
    {
        base.Start();
        // The list is cleared on each Start so flights from an earlier clear are not repeated.
        // Blockers with no tile get no flight.
        m_DestroyTileds.Clear();
        List<Blocker> blocker = LevelManager.Instance.DestroyList;
        for (int i = 0; i < blocker.Count; ++i)
        {
            if (blocker[i].SelfTiled != null)
            {
                m_DestroyTileds.Add(blocker[i].SelfTiled);
            }
        }

        AppFacade.Instance.StartCoroutine(DestroyBlockers());
    }

    IEnumerator DestroyBlockers()
    {
        List<Blocker> blocker = LevelManager.Instance.DestroyList;
        for (int i = 0; i < blocker.Count; ++i)
        {
            blocker[i].Destroy();
            // Destroys one blocker per 0.06 s wait, so eight blockers take about 0.48 s before
            // Finish runs.
            yield return m_Interval;
        }
        Finish();
    }

    void ShowCore()
    {
        for (int i = 0; i < m_DestroyTileds.Count; i++)
        {
            GameObject item = ResourcePool.Instance.Pop(GlobalResPath.FlyCorePath);
            FlyAnimation flyAnimation = item.GetComponent<FlyAnimation>();
            item.transform.position = m_DestroyTileds[i].Position;
            item.SetActive(true);
            // Each flight starts 0.08 s after the one before it, beginning at 0.15 s.
            flyAnimation.InitAnimation((int)ENIconId.enScore, new CollectData(){
                StartPos = m_DestroyTileds[i].Position, 
                EndPos = LevelManager.Instance.FlyEnd, 
                WaitFly = 0.15f + i * 0.08f, 
                CallBack = ()=>{
                    // Each icon goes back to the pool when its arrival animation ends.
                    ResourcePool.Instance.Push(GlobalResPath.FlyCorePath, item);
                }
            });
        }
    }

    public override void Finish()
    {
        ShowCore();

        int count = LevelManager.Instance.DestroyList.Count;
        // Once the flag is true, later clears skip the check, so the target is reached only once.
        if(!LevelManager.Instance.CurLevelTargetSuccess && User.Instance.AllCore >= LevelManager.Instance.CurLevelTargetCore)
        {
            LevelManager.Instance.CurLevelTargetSuccess = true;
        }
        
        // Counts of 8 or more, 7, 6 and 5 each pick a sound and a hint. A clear of fewer than 5
        // gets neither, but Android and listeners are still told.
        if (count >= 8)
        {
            AudioManager.Instance.PlayCoreSound(ENSound.enAmazing);
            EventDispatcher.Notify(GlobalEventsName.Events_ShowHint, ENDestroyHints.enIncredible);
        }
        else if(count == 7)
        {
            AudioManager.Instance.PlayCoreSound(ENSound.enAmazing);
            EventDispatcher.Notify(GlobalEventsName.Events_ShowHint, ENDestroyHints.enAwesome);
        }
        else if (count == 6)
        {
            AudioManager.Instance.PlayCoreSound(ENSound.enAwesome);
            EventDispatcher.Notify(GlobalEventsName.Events_ShowHint, ENDestroyHints.enFabulous);
        }
        else if (count == 5)
        {
            AudioManager.Instance.PlayCoreSound(ENSound.enCool);
            EventDispatcher.Notify(GlobalEventsName.Events_ShowHint, ENDestroyHints.enGreat);
        }

        AndroidManager.ClickDisappear(count);
        EventDispatcher.Notify(GlobalEventsName.Events_DestroyBlocker);
        base.Finish();
    }
}
