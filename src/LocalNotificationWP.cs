using System;

/// <summary>
/// The Windows Phone host's hook for a local notification: message, time, and whether it repeats daily.
/// </summary>
public delegate void LocalNotificationWP(string message, DateTime date, bool isRepeatDay);
