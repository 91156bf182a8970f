/*
 * A single hidden runner object, made on the first Add or AddTime and kept across scene loads,
 * drains two static queues in each Update: frame-counted calls first, then timed calls. Callers
 * keep the returned entry to cancel it with remove or removeTime.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls run later by the frame loop: Add after a number of frames, AddTime after seconds.
/// A call with checkOwner is dropped once its owner (or, with no owner, the delegate's target)
/// is a destroyed UnityEngine.Object. Calls without ignorePause wait while Time.timeScale is 0.
/// </summary>
public class FrameDelayCall : MonoBehaviour
{
    public delegate void DelayCall();

    public class CallObj
    {
        public DelayCall call;
        public object owner;
        public bool checkOwner;
        public bool ignorePause;
        public int frames;

        internal bool ownerGone()
        {
            // With no explicit owner the delegate's target instance is checked; a static method
            // has a null target, so its call is never dropped.
            object o = owner ?? call.Target;
            // Unity's overloaded == reports a destroyed Object as null while the reference
            // remains, which is how a dead owner is detected; plain C# objects never count as
            // gone.
            return checkOwner && o is Object && (Object)o == null;
        }
    }

    public class CallTimeObj : CallObj
    {
        public float time;
    }

    static FrameDelayCall instance;
    static List<CallObj> calls = new List<CallObj>();
    static List<CallTimeObj> timeCalls = new List<CallTimeObj>();

    static void ensureRunner()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("FrameDelayCall");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<FrameDelayCall>();
        }
    }

    /// <summary>
    /// frames counts Update passes, with the decrement before the test: 2 runs on the second
    /// Update, and 1, 0 or a negative value all run on the first.
    /// </summary>
    public static CallObj Add(DelayCall call, int frames, object owner = null, bool checkOwner = true, bool ignorePause = false)
    {
        ensureRunner();
        CallObj c = new CallObj();
        c.call = call; c.frames = frames; c.owner = owner; c.checkOwner = checkOwner; c.ignorePause = ignorePause;
        calls.Add(c);
        return c;
    }

    public static CallTimeObj AddTime(DelayCall call, float time, object owner = null, bool checkOwner = true, bool ignorePause = false)
    {
        ensureRunner();
        CallTimeObj c = new CallTimeObj();
        c.call = call; c.time = time; c.owner = owner; c.checkOwner = checkOwner; c.ignorePause = ignorePause;
        timeCalls.Add(c);
        return c;
    }

    /// <summary>
    /// Removing an entry before it fires cancels it; an entry that already ran or is unknown is
    /// ignored.
    /// </summary>
    public static void remove(CallObj c)
    {
        calls.Remove(c);
    }

    public static void removeTime(CallTimeObj c)
    {
        timeCalls.Remove(c);
    }

    void Update()
    {
        bool paused = Time.timeScale == 0f;
        // Iterating a snapshot lets callbacks add or remove calls without breaking the loop;
        // entries added now wait for the next Update.
        foreach (CallObj c in calls.ToArray())
        {
            // Contains skips entries removed earlier in this same pass, for example by another
            // callback.
            if (!calls.Contains(c) || (paused && !c.ignorePause))
                continue;
            if (c.ownerGone())
                calls.Remove(c);
            else if (--c.frames <= 0)
            {
                // The entry leaves the list before running, so it fires once even if its callback
                // queues new calls.
                calls.Remove(c);
                c.call();
            }
        }
        // With ignorePause the unscaled delta is subtracted, so slow motion does not stretch the
        // wait; otherwise time 1.0 at timeScale 0.5 and 60 fps takes 120 frames, about 2 real
        // seconds.
        foreach (CallTimeObj c in timeCalls.ToArray())
        {
            if (!timeCalls.Contains(c) || (paused && !c.ignorePause))
                continue;
            if (c.ownerGone())
                timeCalls.Remove(c);
            else if ((c.time -= c.ignorePause ? Time.unscaledDeltaTime : Time.deltaTime) <= 0f)
            {
                timeCalls.Remove(c);
                c.call();
            }
        }
    }
}
