// The engine's part for clips that are not here: sends a clip's animation event to the Animator's
// object, as the engine does at the event's frame, once the Animator's "state" parameter has held the
// clip's state for the event's time (and the event's condition on the other parameters holds).
using System;
using UnityEngine;

public class ClipEvents : MonoBehaviour
{
    public class Event
    {
        public int state;
        public float time;
        public string message;
        public Func<Animator, bool> when;
    }

    public Event[] events = new Event[0];
    Animator animator;
    int state = int.MinValue;
    float timer;

    void Awake() => animator = GetComponent<Animator>();

    void Update()
    {
        if (animator.GetInteger("state") != state) { state = animator.GetInteger("state"); timer = 0; }
        float before = timer;
        timer += Time.deltaTime;
        foreach (Event e in events)
        {
            if (e.state != state || before >= e.time || timer < e.time || (e.when != null && !e.when(animator))) continue;
            SendMessage(e.message);
            // An event that changes the state ends the clip; a state set again later starts it anew.
            if (animator.GetInteger("state") != state) { state = int.MinValue; return; }
        }
    }
}
