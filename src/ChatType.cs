/// <summary>
/// Chat channels numbered 0 to 3: world, star, private and system.
/// </summary>
public enum ChatType{World=0,Star=1,Private=2,System=3}
