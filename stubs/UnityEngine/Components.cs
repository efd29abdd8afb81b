/*
 * Stand-in for the Unity engine's API, not the engine itself: the camera and its projection,
 * sprites, animations, audio, textures and other assets, 2D physics, and the bridge to the
 * Android host (AndroidJavaClass), which prints each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera: orthographicSize is half the view's height in world units, and the
    /// view is centred on the camera's position.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// The scene's first active camera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject obj in Engine.Hierarchy())
                {
                    Camera camera = obj.GetComponent<Camera>();
                    if (camera != null && obj.activeInHierarchy)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        private float UnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * UnitsPerPixel, centre.y + (position.y - Screen.height / 2f) * UnitsPerPixel, centre.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3((position.x - centre.x) / UnitsPerPixel + Screen.width / 2f, (position.y - centre.y) / UnitsPerPixel + Screen.height / 2f, position.z - centre.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The world point under a screen point, on the plane of the rectangle.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = cam.ScreenToWorldPoint(screenPoint);
            worldPoint.z = rect.position.z;
            return true;
        }
    }

    /// <summary>
    /// A placeholder image: only its name.
    /// </summary>
    public sealed class Sprite : Object
    {
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public sealed class AnimationClip : Object
    {
        public float length;
    }

    public sealed class AnimationState
    {
        private readonly Animation m_Animation;

        internal AnimationState(Animation animation, string name)
        {
            m_Animation = animation;
            this.name = name;
        }

        public string name { get; private set; }

        /// <summary>
        /// Setting it moves the clip's start so that this part of it has passed.
        /// </summary>
        public float normalizedTime
        {
            set { m_Animation.Seek(name, value); }
        }
    }

    /// <summary>
    /// Clips by name; a clip that is played plays until its length has passed.
    /// </summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        private Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
        private string m_Playing;
        private float m_StartTime;

        public void AddClip(AnimationClip clip, string newName)
        {
            m_Clips[newName] = clip;
        }

        public AnimationClip GetClip(string name)
        {
            return m_Clips.TryGetValue(name, out AnimationClip clip) ? clip : null;
        }

        public AnimationState this[string name]
        {
            get { return m_Clips.ContainsKey(name) ? new AnimationState(this, name) : null; }
        }

        public bool isPlaying
        {
            get { return m_Playing != null && IsPlaying(m_Playing); }
        }

        public bool IsPlaying(string name)
        {
            return name == m_Playing && Time.time - m_StartTime < m_Clips[name].length;
        }

        public bool Play(string animation)
        {
            if (!m_Clips.ContainsKey(animation))
            {
                Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            m_Playing = animation;
            m_StartTime = Time.time;
            return true;
        }

        public void Stop()
        {
            m_Playing = null;
        }

        public void Rewind()
        {
            m_StartTime = Time.time;
        }

        internal void Seek(string name, float normalizedTime)
        {
            if (name == m_Playing)
            {
                m_StartTime = Time.time - normalizedTime * m_Clips[name].length;
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (string name in m_Clips.Keys)
            {
                yield return new AnimationState(this, name);
            }
        }

        internal override void CopyFrom(Component source, Func<object, object> remap)
        {
            base.CopyFrom(source, remap);
            m_Clips = new Dictionary<string, AnimationClip>(((Animation)source).m_Clips);
        }
    }

    public sealed class Animator : Behaviour
    {
    }

    public sealed class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays nothing: PlayOneShot prints "sound: &lt;clip&gt; &lt;volume&gt;".
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Console.WriteLine("sound: " + clip.name + " " + volumeScale.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class TextAsset : Object
    {
        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; private set; }
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool OverlapPoint(Vector2 point)
        {
            return false;
        }
    }

    /// <summary>
    /// A box of size, centred on its object.
    /// </summary>
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override bool OverlapPoint(Vector2 point)
        {
            Vector3 centre = transform.position;
            return Math.Abs(point.x - centre.x) <= size.x / 2 && Math.Abs(point.y - centre.y) <= size.y / 2;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The first enabled collider of an active object whose layer is in the mask and which
        /// covers the point; null when there is none.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            foreach (GameObject obj in Engine.Hierarchy())
            {
                if (obj.activeInHierarchy && (layerMask & (1 << obj.layer)) != 0)
                {
                    foreach (Collider2D collider in obj.GetComponents<Collider2D>())
                    {
                        if (collider.enabled && collider.OverlapPoint(point))
                        {
                            return collider;
                        }
                    }
                }
            }
            return null;
        }
    }

    public struct LayerMask
    {
        private static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Block" };

        /// <summary>
        /// The layer's index in the project's table, or -1 for a name it lacks.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_Names, layerName);
        }
    }

    /// <summary>
    /// The Android host's Java class. CallStatic prints "android: &lt;method&gt;(&lt;args&gt;)";
    /// CallStatic&lt;T&gt; answers from Answers, which the player fills, and prints the answer.
    /// </summary>
    public class AndroidJavaClass
    {
        /// <summary>
        /// What the host answers to each method (not Unity's API).
        /// </summary>
        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();

        public AndroidJavaClass(string className)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("android: " + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Answers.TryGetValue(methodName, out object answer);
            T result = answer == null ? default(T) : (T)Convert.ChangeType(answer, typeof(T), CultureInfo.InvariantCulture);
            Console.WriteLine("android: " + methodName + "(" + string.Join(", ", args) + ") -> " + result);
            return result;
        }
    }
}
