/*
 * Runs one-shot delayed callbacks from a lazily created singleton that advances each registered
 * Timer by Time.deltaTime every frame. StartTimer wraps the callback so that the timer removes
 * itself from the list before calling it. Update iterates over a copy of the list, so that
 * removal, or a callback that starts another timer, does not change the list being enumerated.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    private static TimeManager instance;
    public static TimeManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("TimeManager").AddComponent<TimeManager>();//实例化自己
            }
            return instance;
        }
    }

    private List<Timer> timers = new List<Timer>();

    /// <summary>
    /// Calls endAction once, after second seconds of game time.
    /// </summary>
    public void StartTimer(float second, System.Action endAction)
    {
        // The variable is declared first so the lambda can capture it and remove the very timer it
        // belongs to.
        Timer timer = null;
        timer = new Timer(second, () =>
        {
            timers.Remove(timer);
            endAction();
        });
        timers.Add(timer);
        timer.Start();
    }

    void Update()
    {
        foreach (Timer timer in timers.ToArray())
        {
            timer.Update(Time.deltaTime);
        }
    }
}

public class Timer
{
    bool b_Tricking;
    float f_CurTime;
    float f_TriggerTime;
    public System.Action trickEndAction;


    public Timer(float second,System.Action endAction)
    {
        f_CurTime = 0.0f;
        f_TriggerTime = second;
        trickEndAction = endAction;
    }

    public void Start()
    {
        b_Tricking = true;
    }

    public void Update(float deltaTime)
    {
        if (b_Tricking)
        {
            f_CurTime += deltaTime;
            // The comparison is strictly greater, so a 1-second timer fires on the first frame
            // where the accumulated time passes 1. Ticking stops before the callback runs, so it
            // fires once unless restarted.
            if (f_CurTime > f_TriggerTime)
            {
                b_Tricking = false;
                if (trickEndAction != null)
                {
                    trickEndAction();
                }
            }
        }
    }
    
    public void Stop()
    {
        b_Tricking = false;
    }

    public void Continue()
    {
        b_Tricking = true;
    }

    /// <summary>
    /// Unlike Continue, this also clears the elapsed time.
    /// </summary>
    public void Restart()
    {
        b_Tricking = true;
        f_CurTime = 0.0f;
    }

    public void ResetTriggerTime(float second)
    {
        f_TriggerTime = second;
    }
}
