/*
 * Holds counters read from one server JSON object. Each counter is copied as an int from its
 * matching key, and there is no other logic.
 */
using UnityEngine;

public class NewStateItem : IJsonSerialize
{
    public int DayTask;
    public int HonorTask;
    public int EmailCount;
    public int GuildBoss;
    public int GuildGame;
    public int GuildGameBoss;
    public int GuildGameBossReward;
    public int FriendCount;
    public int WorkFinish;
    public int ReqHelp;
    public int RobFight;

    public NewStateItem()
    {
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        DayTask = (int)jsondata["dailyTask"];
        HonorTask = (int)jsondata["honorTask"];
        EmailCount = (int)jsondata["emailCount"];
        GuildBoss = (int)jsondata["guildBoss"];
        GuildGame = (int)jsondata["guildGame"];
        GuildGameBoss = (int)jsondata["guildGameBoss"];
        GuildGameBossReward = (int)jsondata["guildGameBossReward"];
        FriendCount = (int)jsondata["friendCount"];
        WorkFinish = (int)jsondata["workFinish"];
        ReqHelp = (int)jsondata["reqHelp"];
        // RobFight is read from the "workFight" key, not from a key named after the field.
        RobFight = (int)jsondata["workFight"];

    }
}
