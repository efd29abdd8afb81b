/*
 * Runs the loading screen. It checks the ad token, and if that fails nothing further happens and
 * the state is never left. Otherwise a coroutine loads resources and waits at least 1.5 s, then
 * polls each frame until user data has arrived. It then sets the loading flags, notifies the
 * platform and switches to the game state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class LoadingState
{
    public void OnEnter()
    {
        if (!ADTokenData.GetToken(AndroidManager.GetAdData()))
        {
            Debug.Log("unity:GetToken Fail:----->>>");
            return;
        }

        AppFacade.Instance.StartCoroutine(InitLoading());
    }

    private void OnExit()
    {
        Debug.Log("unity:endLoading:----->>>");
        //切换到游戏状态
        AppFacade.Instance.SwitchState(ENState.enGamePlay);
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    /// <returns></returns>
    private IEnumerator InitLoading()
    {
		EventDispatcher.Notify(GlobalEventsName.Events_StartLoading);
        ResourceManager.Instance.LoadSomeRes();
        AndroidManager.StartLoading();
        Debug.Log("unity:StartLoading:----->>>");

        // The 1.5 s wait always runs first, even if user data is already there.
        yield return new WaitForSeconds(1.5f);
        
        while (true)
        {
            // Polls once per frame with no time limit, so loading ends only when IsReceivedData
            // becomes true.
            if(User.Instance.IsReceivedData)
            {
                break;
            }
            yield return null;
        }
        
		EventDispatcher.Notify(GlobalEventsName.Events_EndLoading);
        AppFacade.Instance.IsLoading = false;
        AppFacade.Instance.IsLoadingEnd = true;

        AndroidManager.LoadingFinished();

        OnExit();
    }
}
