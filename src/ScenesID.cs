/// <summary>
/// The game's scenes; each name is also the scene's asset name (Application.LoadLevel(id.ToString())).
/// Count marks "no scene yet".
/// </summary>
public enum ScenesID
{
    Loading,
    LoadMain,
    LoginMain,
    CreateRole,
    GameMain,
    BattleMain,
    BattleTest,
    Welcome,
    Count
}
