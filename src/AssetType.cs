/// <summary>
/// Serializable asset categories 0–7. Count is 8, the number of real categories.
/// </summary>
[System.Serializable]public enum AssetType{Card=0,Background=1,NGUI=2,Sound=3,Audio=4,Effect=5,PVRTC=6,Font=7,Count=8}
