using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, as the host does: its own PlayerPrefs, the game's statics at
/// their first values, then the scene loaded and driven by the host's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    // The game's statics as the program starts, taken before any test runs.
    static readonly Dictionary<FieldInfo, object> firstValues = typeof(GameConstants).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsInitOnly && !f.IsLiteral).ToDictionary(f => f, f => Fresh(f.GetValue(null)));

    static GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".json"));
        Scenes.Register();
    }

    static object Fresh(object value)
    {
        if (value is Array array) return array.Clone();
        return value is IList list ? Activator.CreateInstance(value.GetType(), list) : value;
    }

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        foreach (KeyValuePair<FieldInfo, object> first in firstValues) first.Key.SetValue(null, Fresh(first.Value));
        Time.timeScale = 1f;
        Input.mousePosition = Vector3.zero;
        UnityEngine.Random.InitState(1);
        Console.SetOut(output);
    }

    public void Dispose() { Console.SetOut(console); }

    /// <summary>What the game printed so far: logs, sounds, scene loads.</summary>
    protected string Printed { get { return output.ToString(); } }

    /// <summary>Host commands, one a line, as a player types them.</summary>
    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    protected const string Menu = "ComboSelectionMenu(Clone)";

    /// <summary>The combo menu opened from the main menu with its tutorial done, after the given commands.</summary>
    protected static void OpenCombos(params string[] commands)
    {
        Run("load MainMenu", "pref ComboTutorial 1");
        Run(commands);
        Run("open ComboSelectionMenu");
    }

    /// <summary>Combos bought in the open combo menu: the first tile is selected on opening; another is tapped and its preview played out first.</summary>
    protected static void Buy(params int[] combos)
    {
        int selected = 0;
        foreach (int combo in combos)
        {
            if (combo != selected) Run("click " + Menu + " Attack " + combo, "wait 1.5");
            selected = combo;
            Run("click " + Menu + " BuyCombo");
        }
    }

    protected static string Label(string path) { return Get<UnityEngine.UI.Text>(path).text; }

    /// <summary>An object by its name, then the names of its children: "Combo4/Label".</summary>
    protected static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        Transform t = Program.Find(names[0], false).transform;
        foreach (string name in names.Skip(1))
        {
            t = Enumerable.Range(0, t.childCount).Select(t.GetChild).First(c => c.name == name);
        }
        return t.gameObject;
    }

    protected static T Get<T>(string path) { return Find(path).GetComponent<T>(); }

    protected static bool Exists(string name) { return Engine.Objects.Any(o => o.name == name); }

    protected static object Param(string path, string parameter)
    {
        return Get<Animator>(path).Parameters.FirstOrDefault(p => p.Key == parameter).Value;
    }
}
