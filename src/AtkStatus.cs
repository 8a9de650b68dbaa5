/// <summary>
/// Attack result status: normal hit (0) or critical hit (1).
/// </summary>
public enum AtkStatus{Normal=0,Crit=1,}
