/// <summary>
/// Callback that hands back one result object.
/// </summary>
public delegate void OnBackData(object data);
