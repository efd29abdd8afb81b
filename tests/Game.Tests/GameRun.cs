using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the player in this process, as a new start would make it: the engine's and the
/// game's static state forgotten, a prefs file of its own, and what the host prints captured.
/// </summary>
public sealed class GameRun : IDisposable
{
    public const string Status = "{\"head_image_url\":\"\",\"user_name\":\"Ann\",\"guide_needed\":false,\"coin_value\":120,\"highest_level\":3,\"task_finished_not_reward\":false}";

    /// <summary>
    /// The board's first line on the text screen at 1080x1920.
    /// </summary>
    public const int Top = 6;

    private readonly StringWriter m_Out = new StringWriter();
    private readonly StringWriter m_Log = new StringWriter();
    private readonly TextWriter m_OldOut = Console.Out;
    private readonly TextWriter m_OldError = Console.Error;

    public readonly Host Host;
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    /// <summary>
    /// Starts the player with these options (seed 7 unless given), and prefs lines if any.
    /// </summary>
    public GameRun(string prefs = null, params string[] args)
    {
        Engine.Reset();
        foreach (Type type in typeof(AppFacade).Assembly.GetTypes())
        {
            FieldInfo instance = type.GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic);
            if (instance != null && instance.GetValue(null) != null)
            {
                // An old instance's finalizer would unregister from the new run's listeners.
                GC.SuppressFinalize(instance.GetValue(null));
                instance.SetValue(null, null);
            }
        }
        ((IDictionary)typeof(EventDispatcher).GetField("m_events", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        if (prefs != null)
        {
            File.WriteAllText(Prefs, prefs);
        }
        Console.SetOut(m_Out);
        Console.SetError(m_Log);
        string[] options = new string[args.Length + 4];
        new[] { "--prefs", Prefs, "--seed", "7" }.CopyTo(options, 0);
        args.CopyTo(options, 4);
        Host = new Host(options);
        Host.Start();
    }

    /// <summary>
    /// What the host printed: android calls, sounds and screens.
    /// </summary>
    public string Output
    {
        get { return m_Out.ToString(); }
    }

    /// <summary>
    /// What the game logged.
    /// </summary>
    public string Log
    {
        get { return m_Log.ToString(); }
    }

    /// <summary>
    /// What the host printed after mark, an earlier Output.Length.
    /// </summary>
    public string Since(int mark)
    {
        return Output.Substring(mark);
    }

    public void Run(string command)
    {
        Host.Run(command);
    }

    public void Wait(float seconds)
    {
        Host.Wait(seconds);
    }

    public void Send(string method, string json = "{}")
    {
        Host.Run("send " + method + " " + json);
    }

    /// <summary>
    /// Taps the board's cell of this row and column.
    /// </summary>
    public void Tap(int row, int col)
    {
        Host.Run("tap " + col + " " + (Top + row));
    }

    /// <summary>
    /// The status message, then three seconds: loading ends and the board has flown in.
    /// </summary>
    public void EnterGame(bool guide = false)
    {
        Send("OnGetGameStatusSuccessEvent", guide ? Status.Replace("false,\"coin", "true,\"coin") : Status);
        Wait(3);
    }

    /// <summary>
    /// Enters the guide's level with this board in place of LevelData_1: ten rows of ten colour
    /// digits. The guide's tap closes the guide and acts on what it hit.
    /// </summary>
    public void EnterBoard(params string[] rows)
    {
        LevelData level = new LevelData();
        for (int i = 0; i < 100; i++)
        {
            level.TiledDatas[i] = rows[i / 10][i % 10] - '0';
        }
        ResourceManager.Instance.LevelDatas[0] = level;
        EnterGame(true);
    }

    /// <summary>
    /// The text screen's rows of the board: ten strings of ten cells, each the cell's character
    /// ('.' an empty tile).
    /// </summary>
    public string[] Board(int top = Top)
    {
        return Cells(top, 0);
    }

    /// <summary>
    /// The board's rows of marks: '*' for a cell whose animation plays, else ' '.
    /// </summary>
    public string[] Marks(int top = Top)
    {
        return Cells(top, 1);
    }

    private string[] Cells(int top, int offset)
    {
        string[] lines = Host.Show().Split('\n');
        string[] rows = new string[10];
        for (int row = 0; row < 10; row++)
        {
            char[] cells = new char[10];
            for (int col = 0; col < 10; col++)
            {
                cells[col] = lines[1 + top + row][3 + 2 * col + offset];
            }
            rows[row] = new string(cells);
        }
        return rows;
    }

    /// <summary>
    /// The text screen's line of the active UI object with this name, or null.
    /// </summary>
    public string Ui(string name)
    {
        foreach (string line in Host.Show().Split('\n'))
        {
            if (line.StartsWith(name + " "))
            {
                return line.TrimEnd();
            }
        }
        return null;
    }

    public void Dispose()
    {
        Console.SetOut(m_OldOut);
        Console.SetError(m_OldError);
        File.Delete(Prefs);
    }
}
