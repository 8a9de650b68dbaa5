/// <summary>
/// Card selection modes. OnceCard and Many alias Once and More, and Null is -1.
/// </summary>
public enum CardSelectType{Once=0,More=1,Evolution=2,EvolutionItem=3,SwallowCard=4,WarkCard=5,Gem=6,OnceCard=Once,Many=More,Null=-1,}
