// Stand-in for the Unity engine (not Unity's code): time, keys, coroutines, the frame loop,
// and the host that reads typed commands and prints the screen as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine;

public static class Time
{
    public static float timeScale = 1;
    /// <summary>
    /// This stub always gives 0.02 s, unlike Unity, where the value is the real time of the last
    /// frame.
    /// </summary>
    public static float unscaledDeltaTime { get { return 0.02f; } }
    public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
}

public enum KeyCode { Space, N, UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D }

public static class Input
{
    internal static KeyCode? held;
    internal static bool down;

    public static bool GetKeyDown(KeyCode key)
    {
        return down && held == key;
    }

    /// <summary>
    /// This stub returns exactly 1, -1 or 0 for the one held key, with no smoothing, unlike Unity's
    /// default axes, which ramp toward those values.
    /// </summary>
    public static float GetAxis(string axisName)
    {
        KeyCode[] keys = axisName == "Horizontal" ? new[] { KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A } : new[] { KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S };
        int i = held == null ? -1 : Array.IndexOf(keys, held.Value);
        return i < 0 ? 0 : i < 2 ? 1 : -1;
    }
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

class Coroutine
{
    internal MonoBehaviour owner;
    internal string name;
    internal IEnumerator routine;
    internal double until;

    internal void Next()
    {
        if (!routine.MoveNext())
        {
            Engine.coroutines.Remove(this);
            return;
        }
        until = Engine.now + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
    }
}

public static class Application
{
    public static void Quit()
    {
        Engine.quit = true;
    }
}

// editor drawing: nothing to draw here
public static class Gizmos
{
    public static Color color;

    public static void DrawLine(Vector3 from, Vector3 to)
    {
    }
}

public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Coroutine> coroutines = new List<Coroutine>();
    internal static List<string> sounds = new List<string>();
    internal static double now;
    internal static bool quit;

    static List<MonoBehaviour> Behaviours()
    {
        List<MonoBehaviour> list = new List<MonoBehaviour>();
        foreach (GameObject go in objects)
        {
            if (go.activeInHierarchy)
            {
                list.AddRange(go.components.OfType<MonoBehaviour>());
            }
        }
        return list;
    }

    static void Call(string message)
    {
        foreach (MonoBehaviour b in Behaviours())
        {
            if (b.started && b.gameObject.activeInHierarchy)
            {
                b.Call(message);
            }
        }
    }

    // one frame of 1/50 s
    static void Frame()
    {
        now += Time.deltaTime;
        foreach (MonoBehaviour b in Behaviours())
        {
            if (!b.started)
            {
                b.started = true;
                b.Call("Start");
            }
        }
        if (Time.timeScale > 0)
        {
            // This stub calls FixedUpdate exactly once per frame, unlike Unity, whose fixed
            // timestep can run it zero or several times in a frame.
            Call("FixedUpdate");
            Physics2D.Step();
        }
        Call("Update");
        foreach (Coroutine c in coroutines.ToArray())
        {
            if (coroutines.Contains(c) && now >= c.until - 1e-6)
            {
                c.Next();
            }
        }
        foreach (GameObject go in objects.ToArray())
        {
            if (go.activeInHierarchy)
            {
                go.GetComponent<Animator>()?.Tick();
            }
        }
        Input.down = false;
        SceneManager.Load();
    }

    // hands the game's scenes over and loads one of them at once
    public static void Open(Action[] scenes, int scene)
    {
        quit = false;
        SceneManager.scenes = scenes;
        SceneManager.LoadScene(scene);
        SceneManager.Load();
    }

    // one typed line: KEY [N], wait N or click NAME; then the screen
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        KeyCode key = default;
        bool wait = words.Length == 2 && words[0] == "wait";
        if (words.Length == 2 && words[0] == "click")
        {
            GameObject button = objects.Find(go => go.activeInHierarchy && go.name == words[1] && go.GetComponent<Button>() != null);
            if (button == null)
            {
                return "no button " + words[1] + "\n";
            }
            button.GetComponent<Button>().onClick.Invoke();
            Frame();
        }
        else if ((wait || words.Length > 0 && words.Length < 3 && Enum.TryParse(words[0], out key) && Enum.IsDefined(key)) && (words.Length == 1 || int.TryParse(words[1], out frames)))
        {
            Input.held = wait ? null : key;
            Input.down = true;
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
            Input.held = null;
        }
        else
        {
            return "can't read: " + line + "\n";
        }
        return Screen();
    }

    // 17 x 9 tiles around the main camera, the texts of the UI, and the sounds played since the last screen
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        Camera camera = Camera.main;
        if (camera != null)
        {
            int cx = Mathf.RoundToInt(camera.transform.position.x), cy = Mathf.RoundToInt(camera.transform.position.y);
            char[][] rows = new char[9][];
            for (int y = 0; y < 9; y++)
            {
                rows[y] = new string('.', 17).ToCharArray();
            }
            foreach (GameObject go in objects)
            {
                SpriteRenderer r = go.GetComponent<SpriteRenderer>();
                int x = Mathf.RoundToInt(go.transform.position.x) - cx + 8, y = cy + 4 - Mathf.RoundToInt(go.transform.position.y);
                if (r != null && r.sprite != null && go.activeInHierarchy && x >= 0 && x < 17 && y >= 0 && y < 9)
                {
                    rows[y][x] = r.sprite.name[0];
                }
            }
            foreach (char[] row in rows)
            {
                screen.AppendLine(new string(row));
            }
        }
        foreach (GameObject go in objects)
        {
            Text text = go.GetComponent<Text>();
            if (text != null && go.activeInHierarchy)
            {
                screen.AppendLine(text.text);
            }
        }
        foreach (string sound in sounds)
        {
            screen.AppendLine("sound: " + sound);
        }
        sounds.Clear();
        return screen.ToString();
    }

    // the program: the screen, then a screen after each typed line, until the input or the game ends
    public static void Run(TextReader input, TextWriter output)
    {
        output.WriteLine(Screen());
        string line;
        while (!quit && (line = input.ReadLine()) != null)
        {
            output.WriteLine(Do(line));
        }
    }
}
