/// <summary>
/// State of a server answer; only done means the server handled the call.
/// </summary>
public enum E_NetState
{
    done = 0,
    error = 1,
    timeout = 2
}
