/*
 * Shows a loading screen driven by three dispatcher events. Start resets the bar and shows every
 * part, end hides the root, and a status failure stops the bar and hides the loading parts while
 * the root stays up.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UICtrlLoading : UnityEngine.MonoBehaviour
{
    public GameObject Root;
    public GameObject ProgressRoot;
    public GameObject Loading;
    public Image Progress;

    public RectTransform MainRect;

    bool m_IsStart;

    void Awake()
    {
        m_IsStart = false;
        Progress.fillAmount = 0.0f;

        EventDispatcher.AddListener(GlobalEventsName.Events_StartLoading, this, "StartLoading");
        EventDispatcher.AddListener(GlobalEventsName.Events_EndLoading, this, "EndLoading");
        EventDispatcher.AddListener(GlobalEventsName.Events_Receive_GameStatusFailure, this, "GameStatusFailure");
    }

    void Start()
    {
    }

    public void StartLoading()
    {
        m_IsStart = true;
        Progress.fillAmount = 0f;

        Root.SetActive(true);

        Loading.SetActive(true);
        Progress.gameObject.SetActive(true);
        ProgressRoot.SetActive(true);
    }

    public void EndLoading()
    {
        m_IsStart = false;
        Root.SetActive(false);
    }

    public void GameStatusFailure()
    {
        m_IsStart = false;
        Loading.SetActive(false);
        Progress.gameObject.SetActive(false);
        ProgressRoot.SetActive(false);
    }

    void Update()
    {
        if (m_IsStart)
        {
            // Each frame moves the fill deltaTime * 2 of the remaining way to 0.98, so it slows
            // near the end and never reaches full; for example, at 60 fps from 0 the first step is
            // about 0.033.
            Progress.fillAmount = Mathf.Lerp(Progress.fillAmount, 0.98f, Time.deltaTime * 2);
        }
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(GlobalEventsName.Events_StartLoading, this, "StartLoading");
        EventDispatcher.RemoveListener(GlobalEventsName.Events_EndLoading, this, "EndLoading");
        EventDispatcher.RemoveListener(GlobalEventsName.Events_Receive_GameStatusFailure, this, "GameStatusFailure");
    }
}
