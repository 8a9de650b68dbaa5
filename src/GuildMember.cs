/// <summary>
/// A guild member read from JSON. The role is parsed before the shared user fields, and a member
/// whose role is Star is stored as GuildDataManager.StarMember during deserialization.
/// </summary>
public class GuildMember : UserSample
{
    public GuildJobType guildJob;
    public string guildJobName
    {
        get { return GuildJobName.GetJobName(guildJob); }
    }
    public int MyState = 0;
    public bool MyselfState = false;

    public int FansState = 0;
    public bool FansAssistState = false;

    public override void Deserialize(MiniJsonData jsondata)
    {
        guildJob = (GuildJobType)((int)jsondata["role"]);
        if (guildJob == GuildJobType.Star)
        {
            GuildDataManager.StarMember = this;
        }

        base.Deserialize(jsondata);
    }
}
