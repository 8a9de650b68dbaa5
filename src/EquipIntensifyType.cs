/// <summary>
/// Mode the equipment picker is opened in; GemInlay equals CardSelectType.Gem.
/// </summary>
public enum EquipIntensifyType
{
    GemInlay = 6
}
