using System.Collections;
using UnityEngine;
using signal.osnet.signals;

/// <summary>
/// A timer that fires onTimer every delay milliseconds of real time (Time.realtimeSinceStartup, not
/// slowed or sped up by Time.timeScale), checked once a frame by a coroutine of its MonoBehaviour,
/// so it stops with that object. repeatCount 0 repeats until stopped; otherwise the timer stops
/// after that many ticks and fires its complete listener. Listeners get the timer itself;
/// currentCount is the number of ticks before the current one (0 on the first).
/// </summary>
public class GTimer
{
    private readonly MonoBehaviour _mono;
    private readonly int _delay;
    private readonly int _repeatCount;
    private readonly TimerEvents _events = new TimerEvents();
    private int _currentCount;
    private bool _running;
    private float _nextTime;
    private int _run;
    private Coroutine _routine;

    public GTimer(MonoBehaviour mono, int delay)
        : this(mono, delay, 0)
    {
    }

    public GTimer(MonoBehaviour mono, int delay, int repeatCount)
    {
        _mono = mono;
        _delay = delay < 0 ? 0 : delay;
        _repeatCount = repeatCount < 0 ? 0 : repeatCount;
    }

    #region AddTimer
    /// <summary>
    /// Starts a timer that fires once after delay ms.
    /// </summary>
    public static GTimer AddTimer(MonoBehaviour mono, int delay, Signal.listen onTimer)
    {
        return AddTimer(mono, delay, onTimer, false);
    }

    /// <summary>
    /// Starts a timer that fires every delay ms until stopped when repeat is true, once otherwise.
    /// </summary>
    public static GTimer AddTimer(MonoBehaviour mono, int delay, Signal.listen onTimer, bool repeat)
    {
        return Init(new GTimer(mono, delay, repeat ? 0 : 1), onTimer, null, true);
    }

    /// <summary>
    /// Starts a timer that fires repeatCount times, then calls onComplete.
    /// </summary>
    public static GTimer AddTimer(MonoBehaviour mono, int delay, int repeatCount, Signal.listen onTimer, Signal.listen onComplete)
    {
        return AddTimer(mono, delay, repeatCount, onTimer, onComplete, true);
    }

    public static GTimer AddTimer(MonoBehaviour mono, int delay, int repeatCount, Signal.listen onTimer, Signal.listen onComplete, bool autoStart)
    {
        return Init(new GTimer(mono, delay, repeatCount), onTimer, onComplete, autoStart);
    }

    protected static T Init<T>(T timer, Signal.listen onTimer, Signal.listen onComplete, bool autoStart) where T : GTimer
    {
        if (onTimer != null)
        {
            timer.onTimer.add(onTimer);
        }
        if (onComplete != null)
        {
            timer._events.TIMER_COMPLETE.add(onComplete);
        }
        if (autoStart)
        {
            timer.Start();
        }
        return timer;
    }
    #endregion

    /// <summary>
    /// Fired on every tick with the timer.
    /// </summary>
    public Signal onTimer
    {
        get { return _events.TIMER; }
    }

    public bool running
    {
        get { return _running; }
    }

    public int currentCount
    {
        get { return _currentCount; }
    }

    /// <summary>
    /// The clock the timer counts on, in seconds.
    /// </summary>
    protected virtual float Now
    {
        get { return Time.realtimeSinceStartup; }
    }

    /// <summary>
    /// Starts (or resumes) counting; the next tick is delay ms from now. Does nothing while running
    /// or when the owner cannot run coroutines (missing or inactive).
    /// </summary>
    public void Start()
    {
        if (_running || _mono == null)
        {
            return;
        }
        _running = true;
        _run++;
        _nextTime = Now + _delay / 1000f;
        _routine = _mono.StartCoroutine(Run(_run));
        if (_routine == null)
        {
            _running = false;
        }
    }

    /// <summary>
    /// Stops counting; currentCount is kept.
    /// </summary>
    public void Stop()
    {
        _running = false;
        _run++;
        if (_routine != null && _mono != null)
        {
            _mono.StopCoroutine(_routine);
        }
        _routine = null;
    }

    /// <summary>
    /// Stops the timer and sets currentCount back to 0.
    /// </summary>
    public void Reset()
    {
        Stop();
        _currentCount = 0;
    }

    /// <summary>
    /// Stops the timer for good and drops its listeners.
    /// </summary>
    public void DelThis()
    {
        Stop();
        _events.Dispose();
    }

    private IEnumerator Run(int run)
    {
        while (_running && run == _run)
        {
            yield return null;
            if (!_running || run != _run)
            {
                yield break;
            }
            if (Now >= _nextTime)
            {
                Tick(run);
            }
        }
    }

    private void Tick(int run)
    {
        float step = _delay / 1000f;
        _nextTime += step;
        if (_nextTime <= Now)
        {
            // Fell behind (long frame): one tick per frame, counted again from now.
            _nextTime = Now + step;
        }
        _events.TIMER.dispatch(this);
        if (run != _run)
        {
            // A listener stopped, reset or restarted the timer; its state stands.
            return;
        }
        _currentCount++;
        if (_repeatCount > 0 && _currentCount >= _repeatCount)
        {
            Stop();
            _events.TIMER_COMPLETE.dispatch(this);
        }
    }
}
