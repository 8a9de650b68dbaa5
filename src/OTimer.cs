using UnityEngine;
using signal.osnet.signals;

/// <summary>
/// A GTimer that counts on game time (Time.time), so it runs faster or slower with Time.timeScale
/// (the battle speed buttons) and halts when the game is paused.
/// </summary>
public class OTimer : GTimer
{
    public OTimer(MonoBehaviour mono, int delay)
        : base(mono, delay)
    {
    }

    public OTimer(MonoBehaviour mono, int delay, int repeatCount)
        : base(mono, delay, repeatCount)
    {
    }

    protected override float Now
    {
        get { return Time.time; }
    }

    public static new OTimer AddTimer(MonoBehaviour mono, int delay, Signal.listen onTimer)
    {
        return AddTimer(mono, delay, onTimer, false);
    }

    public static new OTimer AddTimer(MonoBehaviour mono, int delay, Signal.listen onTimer, bool repeat)
    {
        return Init(new OTimer(mono, delay, repeat ? 0 : 1), onTimer, null, true);
    }

    public static OTimer AddTimer(MonoBehaviour mono, int delay, int repeatCount, Signal.listen onTimer)
    {
        return AddTimer(mono, delay, repeatCount, onTimer, null, true);
    }

    public static OTimer AddTimer(MonoBehaviour mono, int delay, int repeatCount, Signal.listen onTimer, bool autoStart)
    {
        return AddTimer(mono, delay, repeatCount, onTimer, null, autoStart);
    }

    public static new OTimer AddTimer(MonoBehaviour mono, int delay, int repeatCount, Signal.listen onTimer, Signal.listen onComplete, bool autoStart)
    {
        return Init(new OTimer(mono, delay, repeatCount), onTimer, onComplete, autoStart);
    }
}
