/*
 * Acts as the single MonoBehaviour that forwards Unity's lifecycle calls (Awake, Start, Update,
 * FixedUpdate, LateUpdate, OnDestroy) to AppFacade. The object survives scene loads and keeps the
 * screen awake at 60 fps. Every error, assert or exception logged by Unity is sent to the host app
 * through AndroidManager.ThrowException.
 */
using UnityEngine;

public class Launch : MonoBehaviour
{
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
        GameObject.DontDestroyOnLoad(gameObject);
        // The log hook is added before AppFacade.Init, so errors raised during Init are also
        // reported.
        Application.logMessageReceived += CaptureLog;

        AppFacade.Instance.Init();
    }

    private void Start()
    {
        AppFacade.Instance.OnStart(gameObject, this);
    }

    private void Update()
    {
        AppFacade.Instance.OnUpdate();
    }

    private void FixedUpdate()
    {
        AppFacade.Instance.OnFixedUpdate();
    }

    private void LateUpdate()
    {
        AppFacade.Instance.OnLateUpdate();
    }

    private void OnDestroy()
    {
        AppFacade.Instance.OnDestroy();
    }

    private void OnApplicationFocus(bool focus)
    {

    }

    private void OnApplicationPause(bool pause)
    {

    }
    private void OnApplicationQuit()
    {

    }

    void CaptureLog(string condition, string stacktrace, LogType type)
    {
        switch (type)
        {
            case LogType.Log:
            case LogType.Warning:
                break;
            case LogType.Error:
            case LogType.Assert:
            case LogType.Exception:
                // Commas are turned into spaces in both parts before sending, so the string passed
                // to the host contains no commas.
                condition = condition.Replace(',', ' ');
                stacktrace = stacktrace.Replace(',', ' ');
                AndroidManager.ThrowException("condition:" + condition + " stacktrace:" + stacktrace);
                break;
        }
    }
}
