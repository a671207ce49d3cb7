/*
 * Queues delegates on one hidden Runner object, created on first use, that survives scene loads.
 * Each Update ages the calls made in earlier frames by unscaled frame time and moves the due ones
 * to running. It then invokes them in queue order and logs any exception, so the remaining calls
 * still run. Cancelling marks calls in both lists, so a call that became due this frame but has
 * not run yet is skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Delayed calls counted on unscaled time (they keep their pace during slow motion).
// A call waits at least until the next frame; its delay counts from the frame it was made in.
public static class Invoker
{
    class Call
    {
        public Delegate action;
        public object data;
        public double remaining;
        public int frame;
        public bool cancelled;
    }

    // float frame steps summed to the delay may fall short of it by rounding
    const double TOLERANCE = 0.0001;

    class Runner : MonoBehaviour
    {
        public List<Call> calls = new List<Call>();
        public List<Call> running = new List<Call>();

        void Update()
        {
            running.Clear();
            int frame = Time.frameCount;
            float dt = Time.unscaledDeltaTime;
            // The index advances only when nothing was removed, because RemoveAt shifts the next
            // call into slot i.
            for (int i = 0; i < calls.Count;) {
                Call c = calls[i];
                // A zero-delay call from invokeLaterFrame is therefore skipped in the frame it was
                // made and runs in the next Update.
                if (c.frame < frame) {
                    c.remaining -= dt;
                    if (c.remaining <= TOLERANCE) {
                        running.Add(c);
                        calls.RemoveAt(i);
                        continue;
                    }
                }
                i++;
            }
            for (int i = 0; i < running.Count; i++) {
                Call c = running[i];
                if (c.cancelled) {
                    continue;
                }
                try {
                    if (c.action is Action<object>) {
                        ((Action<object>)c.action)(c.data);
                    } else {
                        ((Action)c.action)();
                    }
                } catch (Exception e) {
                    Debug.LogException(e);
                }
            }
            running.Clear();
        }

        /// <summary>
        /// Delegate equality compares target and method, so a different delegate instance over the
        /// same method and object still matches.
        /// </summary>
        public void Cancel(Delegate action)
        {
            foreach (Call c in calls) {
                if (c.action.Equals(action)) {
                    c.cancelled = true;
                }
            }
            calls.RemoveAll(c => c.cancelled);
            foreach (Call c in running) {
                if (c.action.Equals(action)) {
                    c.cancelled = true;
                }
            }
        }
    }

    static Runner runner;

    static Runner GetRunner()
    {
        // Unity's overloaded == treats a destroyed runner as null, so a new one is made; calls
        // queued on the destroyed runner are gone.
        if (runner == null) {
            GameObject go = new GameObject("Invoker");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        return runner;
    }

    static void Add(Delegate action, float delaySec, object data)
    {
        if (action == null) {
            return;
        }
        Call c = new Call();
        c.action = action;
        c.data = data;
        c.remaining = delaySec;
        c.frame = Time.frameCount;
        GetRunner().calls.Add(c);
    }

    public static void invoke(Action action, float delaySec)
    {
        Add(action, delaySec, null);
    }

    public static void invoke(Action action, float delaySec, object data, bool flag)
    {
        Add(action, delaySec, null);
    }

    /// <summary>
    /// data is handed to action when the call runs.
    /// </summary>
    public static void invoke(Action<object> action, float delaySec, object data = null, bool flag = false)
    {
        Add(action, delaySec, data);
    }

    public static void invokeLaterFrame(Action action)
    {
        Add(action, 0f, null);
    }

    /// <summary>
    /// Only Action&lt;object&gt; calls match here, never plain Action ones; a null runner means
    /// nothing was ever queued, so there is nothing to cancel.
    /// </summary>
    public static void Remove(Action<object> action)
    {
        if (action != null && runner != null) {
            runner.Cancel(action);
        }
    }
}
