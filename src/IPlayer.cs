/// <summary>
/// A player shown by the avatar of its main card.
/// </summary>
public interface IPlayer
{
    int PlayerID { get; }
    string PlayerName { get; }
    bool IsCustomHeader { get; }
    RoleCard GetCard();
}
