/// <summary>
/// Numeric codes for activity note kinds, with explicit non-contiguous values.
/// </summary>
public enum ActiveNoteType{CopyGold=3,CopyExp=4,CopyCount=6,ACopyPro=8,ACopyCount=9,ACopyPru=10,ShopDis=19,DanExchangeMult=30,GemSynthPro=31,ACopyOpenTime=32,InnSilver=26,InnGold=27,AECopy1=11,AECopy2=12,FairyPalace=13,}
