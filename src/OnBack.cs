/// <summary>
/// Callback with no argument, run when an action has finished.
/// </summary>
public delegate void OnBack();
