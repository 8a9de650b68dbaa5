/// <summary>
/// Asset source: local (1) or cache (2). No member has value zero.
/// </summary>
public enum AssetFromType {Local=1,Cache=2,}
