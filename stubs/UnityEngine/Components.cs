// Stand-in for the Unity engine (not Unity's code): sprites, animators with their events, sounds and the camera.
using System.Collections.Generic;

namespace UnityEngine;

public class Sprite : Object
{
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public Color color = new Color(1, 1, 1);
}

public class Animator : Behaviour
{
    // what the game's animation clips would hold: the state played on activation and the events of each state
    public string defaultState;
    public List<(string state, float time, string function)> events = new List<(string, float, string)>();
    string state;
    double start;
    double last;

    public void SetFloat(string name, float value)
    {
    }

    public void SetTrigger(string name)
    {
        Play(name);
    }

    public void Play(string stateName, int layer = 0, float normalizedTime = 0)
    {
        state = stateName;
        start = last = Engine.now;
    }

    internal void Tick()
    {
        double from = last - start, to = Engine.now - start;
        last = Engine.now;
        foreach (var e in events)
        {
            if (e.state == state && e.time > from + 1e-6 && e.time <= to + 1e-6)
            {
                gameObject.SendMessage(e.function);
            }
        }
    }
}

public class AudioClip : Object
{
}

public class AudioSource : Component
{
    public AudioClip clip;

    public void Play()
    {
        Engine.sounds.Add(clip.name);
    }
}

public class Camera : Behaviour
{
    public static Camera main
    {
        get { return Engine.objects.Find(go => go.activeInHierarchy && go.GetComponent<Camera>() != null)?.GetComponent<Camera>(); }
    }
}
