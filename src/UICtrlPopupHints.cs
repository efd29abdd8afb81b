/*
 * Shows one hint object at a time for the show-hint event, picking it from Hints by the enum
 * value, and hides it after 1.25 seconds through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class UICtrlPopupHints : MonoBehaviour
{
    public GameObject GameSuccess;
    public GameObject[] Hints;

    public Animation Animation;
    private const string ANIMA_NAME = "Anim_PopupHints";

    /// <summary>
    /// 当前显示的Hint;
    /// </summary>
    private GameObject m_CurShow;

    WaitForSeconds m_WaitTime = new WaitForSeconds(1.25f);

    void Awake()
    {
        EventDispatcher.AddListener(GlobalEventsName.Events_ShowHint, this, "ShowHint");
        for (int i = 0; i < Hints.Length; i++)
        {
            Hints[i].SetActive(false);
        }
        GameSuccess.SetActive(false);
    }

    public void ShowHint(ENDestroyHints hint)
    {
        // A hint that is still visible is cut off first: its animation stops and rewinds and its
        // objects hide, so only one hint shows at a time.
        if (m_CurShow != null && m_CurShow.activeSelf)
        {
            Animation.Stop();
            Animation.Rewind();

            m_CurShow.SetActive(false);

            if (GameSuccess.activeSelf)
            {
                GameSuccess.SetActive(false);
            }
            m_CurShow = null;
        }

        int index = (int)hint;
        // Enum values with no matching Hints entry are ignored, even though any earlier hint has
        // already been hidden; the enum order has to match the array order.
        if (index < Hints.Length)
        {
            m_CurShow = Hints[index];
            m_CurShow.SetActive(true);

            if (hint == ENDestroyHints.enGameSuccess)
            {
                GameSuccess.SetActive(true);
            }
            Animation.Play(ANIMA_NAME);
            StopAllCoroutines();
            StartCoroutine(CloseHint());
        }
    }

    /// <summary>
    /// ShowHint starts this coroutine for each hint it shows, after stopping the one an older hint
    /// started, so each hint hides m_WaitTime after it shows.
    /// </summary>
    IEnumerator CloseHint()
    {
        yield return m_WaitTime;
        if (m_CurShow != null)
        {
            m_CurShow.SetActive(false);
            if (GameSuccess.activeSelf)
            {
                GameSuccess.SetActive(false);
            }

            m_CurShow = null;
        }
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(GlobalEventsName.Events_ShowHint, this, "ShowHint");
    }
}
