/// <summary>
/// Card job categories numbered 1 to 6, with no zero member.
/// </summary>
public enum CardJobType{WZ=1,JXian=2,TY=3,JX=4,TS=5,ZL=6,}
