/// <summary>
/// Anything shown as a card icon (cards, equipment, materials, rewards): name, icon, frame and kind.
/// </summary>
public interface ICard
{
    string GetName();
    string GetIcon();
    string GetIconMask();
    CardBorderType GetBorderType();
    CardBorderType GetBGBorder();
    RewardType GetItemType();
}
