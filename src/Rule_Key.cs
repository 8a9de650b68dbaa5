/// <summary>
/// Guild rights, combined as bits; All holds every right.
/// </summary>
[System.Flags]
public enum Rule_Key
{
    None = 0,
    EditSignature = 1,
    EditNotice = 2,
    SendMails = 4,
    StarLvUp = 8,
    DismessGuild = 16,
    RemoveMember = 32,
    AppointAssistant = 64,
    OpenBoss = 128,
    ApplyMember = 256,
    ClearAssistant = 512,
    All = ~0
}
