/// <summary>
/// Animation playback mode: play once (0) or loop (1).
/// </summary>
public enum AniPlayType{Once=0,Loop=1,}
