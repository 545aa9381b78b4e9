// Stand-in for the Unity engine (not Unity's code): scenes.
using System;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    internal static Action[] scenes;
    static int? pending;

    public static void LoadScene(int sceneBuildIndex)
    {
        pending = sceneBuildIndex;
    }

    // drops every object and builds the scene; Awake once it is all there
    internal static void Load()
    {
        if (pending == null)
        {
            return;
        }
        Engine.objects.Clear();
        Engine.coroutines.Clear();
        Physics2D.Clear();
        scenes[pending.Value]();
        pending = null;
        foreach (GameObject go in Engine.objects.ToArray())
        {
            if (go.transform.parent == null)
            {
                go.Wake();
            }
        }
    }
}
