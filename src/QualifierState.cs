/// <summary>
/// Qualifier state: the server's "signUp" (0 not signed up, 1 signed up), then Start/End from "startState".
/// </summary>
public enum QualifierState
{
    UnStart = 0,
    None = UnStart,
    Ready = 1,
    Start = 2,
    End = 3
}
