/// <summary>
/// Card level-up dialog mode: level-up view (0) or evolution view (1).
/// </summary>
public enum CardLvUpDlgShowState{CardLvUp=0,CardEvolution=1,}
