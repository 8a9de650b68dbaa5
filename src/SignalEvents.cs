/*
 * Name-keyed registry of Signal objects; subclasses pass their names to the constructor and expose
 * each one through getSignal.
 */
using System;
using System.Collections.Generic;
using signal.osnet.signals;


public class SignalEvents : IDisposable
{
    private Dictionary<string, Signal> _signals = new Dictionary<string, Signal>();

    public SignalEvents()
    {
    }

    public SignalEvents(string[] keys)
    {
        foreach (string key in keys)
            addSignal(key);
    }

    #region IDisposable 成员

    /// <summary>
    /// Clears every signal's listeners but keeps the entries, so getSignal still works afterwards.
    /// </summary>
    public void Dispose()
    {
        foreach(Signal s in _signals.Values)
        {
            s.removeAll();
        }
    }

    #endregion

    public Dictionary<string, Signal> signals { get { return _signals; } }

    /// <summary>
    /// Replaces any signal already stored under key.
    /// </summary>
    public void addSignal(string key, Signal signal)
    {
        _signals[key] = signal;
    }

    public void addSignal(string key)
    {
        addSignal(key, new Signal());
    }

    /// <summary>
    /// An unregistered key makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public Signal getSignal(string key)
    {
        return _signals[key];
    }
    
}
