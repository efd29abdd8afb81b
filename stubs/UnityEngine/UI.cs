/*
 * Stand-in for the Unity engine's API, not the engine itself: the UI classes, the event system
 * through which the player's clicks reach buttons, and UnityWebRequest, which does a real HTTP GET.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine.UI
{
    public sealed class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public sealed class ButtonClickedEvent
        {
            private readonly List<Action> m_Listeners = new List<Action>();

            public void AddListener(Action call)
            {
                m_Listeners.Add(call);
            }

            public void RemoveListener(Action call)
            {
                m_Listeners.Remove(call);
            }

            /// <summary>
            /// Calls each listener; an exception is logged and the others still run.
            /// </summary>
            public void Invoke()
            {
                foreach (Action call in m_Listeners.ToArray())
                {
                    Engine.Invoke(call.Target, call.Method, null);
                }
            }
        }
    }

    public sealed class Image : Behaviour
    {
        private float m_FillAmount = 1f;

        public Color color;

        /// <summary>
        /// Kept within 0..1.
        /// </summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Math.Clamp(value, 0f, 1f); }
        }
    }

    public sealed class Text : Behaviour
    {
        public string text = "";
    }

    public sealed class RawImage : Behaviour
    {
        public Texture texture;
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.UI;

    public sealed class EventSystem : Behaviour
    {
        /// <summary>
        /// Presses the active button with this name; false when there is none (not Unity's API:
        /// the player's click).
        /// </summary>
        public static bool Click(string name)
        {
            foreach (GameObject obj in Engine.Hierarchy())
            {
                Button button = obj.GetComponent<Button>();
                if (button != null && obj.name == name && obj.activeInHierarchy && button.enabled)
                {
                    button.onClick.Invoke();
                    return true;
                }
            }
            return false;
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>
    /// A GET of url, done when SendWebRequest is called; the operation it returns is done.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        private readonly string m_Url;

        public UnityWebRequest(string url)
        {
            m_Url = url;
        }

        public DownloadHandler downloadHandler { get; set; }

        public bool isNetworkError { get; private set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    byte[] data = client.GetByteArrayAsync(m_Url).GetAwaiter().GetResult();
                    downloadHandler?.Receive(data);
                }
            }
            catch (HttpRequestException e) when (e.StatusCode.HasValue)
            {
                downloadHandler?.Receive(new byte[0]);
            }
            catch (Exception)
            {
                isNetworkError = true;
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        /// <summary>
        /// Holds nothing to free: the GET has ended when SendWebRequest returns.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class DownloadHandler
    {
        internal virtual void Receive(byte[] bytes)
        {
        }
    }

    /// <summary>
    /// A texture of the PNG image that came, of its width and height; null for other bytes.
    /// </summary>
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private static readonly byte[] s_Signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        public DownloadHandlerTexture(bool readable)
        {
        }

        public Texture2D texture { get; private set; }

        internal override void Receive(byte[] bytes)
        {
            if (bytes.Length >= 24 && bytes.AsSpan(0, 8).SequenceEqual(s_Signature))
            {
                texture = new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20));
            }
        }

        private static int BigEndian(byte[] bytes, int offset)
        {
            return bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3];
        }
    }
}
