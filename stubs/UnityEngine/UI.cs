// Stand-in for the Unity engine (not Unity's code): the UI's texts and buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text = "";
}

public class Button : Behaviour
{
    public ButtonClickedEvent onClick = new ButtonClickedEvent();

    public class ButtonClickedEvent
    {
        List<Action> listeners = new List<Action>();

        public void AddListener(Action call)
        {
            listeners.Add(call);
        }

        internal void Invoke()
        {
            // Unlike Unity, this throws if listeners change mid-call.
            listeners.ForEach(call => call());
        }
    }
}
