/*
 * Part of the stand-in player, not of the game: it plays the host's part, that of the Unity
 * player (the frame loop, input, the screen) and of the Android app (its answers and messages).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One run of the game: the options, the start, and the commands wait, tap, click, send, show and
/// quit.
/// </summary>
public sealed class Host
{
    public const string Usage = "usage: wait S | tap C L | click NAME | send METHOD [JSON] | show | quit";

    /// <summary>
    /// A text screen cell: one board tile at a width of 1080 pixels.
    /// </summary>
    public const int CELL = 104;

    private const float FRAME = 1f / 60f;

    private GameObject m_Canvas;
    private string m_AdData = "ad-data";
    private int m_TopOffset;
    private int m_Width = 1080;
    private int m_Height = 1920;
    private string m_Prefs = "PlayerPrefs.txt";
    private int m_Seed = Environment.TickCount;

    /// <summary>
    /// Reads --ad-data TEXT, --top-offset N, --screen WxH, --prefs FILE and --seed N; throws
    /// ArgumentException on anything else.
    /// </summary>
    public Host(string[] args)
    {
        for (int i = 0; i < args.Length; i += 2)
        {
            string value = i + 1 < args.Length ? args[i + 1] : throw new ArgumentException("no value for " + args[i]);
            switch (args[i])
            {
                case "--ad-data":
                    m_AdData = value;
                    break;
                case "--top-offset":
                    m_TopOffset = int.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case "--screen":
                    string[] size = value.Split('x');
                    m_Width = int.Parse(size[0], CultureInfo.InvariantCulture);
                    m_Height = int.Parse(size[size.Length - 1], CultureInfo.InvariantCulture);
                    break;
                case "--prefs":
                    m_Prefs = value;
                    break;
                case "--seed":
                    m_Seed = int.Parse(value, CultureInfo.InvariantCulture);
                    break;
                default:
                    throw new ArgumentException("unknown option " + args[i]);
            }
        }
    }

    /// <summary>
    /// Builds the scene, runs Awake on all behaviours, then Start, then one frame.
    /// </summary>
    public void Start()
    {
        Screen.width = m_Width;
        Screen.height = m_Height;
        PlayerPrefs.FilePath = m_Prefs;
        UnityEngine.Random.InitState(m_Seed);
        AndroidJavaClass.Answers["getAdData"] = m_AdData;
        AndroidJavaClass.Answers["getTopOffsetValue"] = m_TopOffset;
        // The canvas's top edge in UI units: the camera's half height once CameraAdapter has fitted
        // 10.8 units across.
        m_Canvas = Scene.Build(Math.Max(9.6f, 5.4f * m_Height / m_Width) * 100f);
        Engine.Awake();
        Engine.Start();
        Engine.Frame(FRAME);
    }

    /// <summary>
    /// Runs one command line; false after quit.
    /// </summary>
    public bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Wait(seconds);
        }
        else if (command == "tap" && words.Length == 3 && int.TryParse(words[1], out int col) && int.TryParse(words[2], out int row))
        {
            Input.Tap(new Vector2(col * CELL + CELL / 2, Screen.height - (row * CELL + CELL / 2)));
            Engine.Frame(FRAME);
        }
        else if (command == "click" && words.Length == 2)
        {
            if (!EventSystem.Click(words[1]))
            {
                Console.WriteLine("no active button " + words[1]);
            }
        }
        else if (command == "send" && words.Length >= 2)
        {
            GameObject.Find("ReceiveEventManager").SendMessage(words[1], words.Length == 3 ? words[2] : "");
        }
        else if (command == "show" && words.Length == 1)
        {
            Console.Write(Show());
        }
        else if (command == "quit" && words.Length == 1)
        {
            Engine.Quit();
            return false;
        }
        else
        {
            Console.WriteLine(Usage);
        }
        return true;
    }

    /// <summary>
    /// Runs that many seconds of frames at 60 frames a second.
    /// </summary>
    public void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
        {
            Engine.Frame(FRAME);
        }
    }

    /// <summary>
    /// The camera's view as cells: the first character of the last active sprite drawn in each,
    /// and '*' while an Animation on it or an ancestor plays; then a line for each active object of
    /// the UI.
    /// </summary>
    public string Show()
    {
        int cols = Screen.width / CELL;
        int lines = Screen.height / CELL;
        string[,] grid = new string[lines, cols];
        List<string> ui = new List<string>();
        foreach (GameObject obj in Engine.Hierarchy())
        {
            if (!obj.activeInHierarchy)
            {
                continue;
            }
            Cell(obj.transform.position, out int col, out int line);
            SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
            if (renderer != null && !string.IsNullOrEmpty(renderer.sprite?.name) && col >= 0 && col < cols && line >= 0 && line < lines)
            {
                grid[line, col] = renderer.sprite.name[0] + (Playing(obj.transform) ? "*" : " ");
            }
            if (obj != m_Canvas && IsUnder(obj.transform, m_Canvas.transform))
            {
                ui.Add(Describe(obj) + " @" + col + "," + line);
            }
        }

        StringBuilder text = new StringBuilder("   ");
        for (int col = 0; col < cols; col++)
        {
            text.Append(col.ToString().PadRight(2));
        }
        text.AppendLine();
        for (int line = 0; line < lines; line++)
        {
            text.Append(line.ToString().PadLeft(2)).Append(' ');
            for (int col = 0; col < cols; col++)
            {
                text.Append(grid[line, col] ?? "  ");
            }
            text.AppendLine();
        }
        foreach (string item in ui)
        {
            text.AppendLine(item);
        }
        return text.ToString();
    }

    private static void Cell(Vector3 position, out int col, out int line)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(position);
        col = (int)Math.Floor(screen.x / CELL);
        line = (int)Math.Floor((Screen.height - screen.y) / CELL);
    }

    private static bool IsUnder(Transform transform, Transform ancestor)
    {
        for (Transform parent = transform.parent; parent != null; parent = parent.parent)
        {
            if (parent == ancestor)
            {
                return true;
            }
        }
        return false;
    }

    private static bool Playing(Transform transform)
    {
        for (; transform != null; transform = transform.parent)
        {
            Animation animation = transform.GetComponent<Animation>();
            if (animation != null && animation.isPlaying)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A UI object's name, text, fill, texture size and playing clip.
    /// </summary>
    private static string Describe(GameObject obj)
    {
        StringBuilder text = new StringBuilder(obj.name);
        Text label = obj.GetComponent<Text>();
        if (label != null)
        {
            text.Append(" \"").Append(label.text).Append('"');
        }
        Image image = obj.GetComponent<Image>();
        if (image != null)
        {
            text.Append(" fill=").Append(image.fillAmount.ToString("F2", CultureInfo.InvariantCulture));
        }
        Texture texture = obj.GetComponent<RawImage>()?.texture;
        if (texture != null)
        {
            text.Append(" texture=").Append(texture.width).Append('x').Append(texture.height);
        }
        Animation animation = obj.GetComponent<Animation>();
        if (animation != null)
        {
            foreach (AnimationState state in animation)
            {
                if (animation.IsPlaying(state.name))
                {
                    text.Append(" clip=").Append(state.name);
                }
            }
        }
        return text.ToString();
    }
}
