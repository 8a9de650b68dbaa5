/*
 * Serializable table rows. GuildLevelItem holds per-level requirements and caps, such as the
 * NeedExp and maxMember read by the guild classes. GuildIntimacyAddItem pairs an intimacy value
 * with effect text.
 */
using System;
using UnityEngine;

[Serializable]
public class GuildIntimacyAddItem
{
    public int Intimacy;
    public string EffectStr;
}

[Serializable]
public class GuildLevelItem
{
    public int Level;
    public int NeedExp;
    public int maxMember;
    public int maxApply;
    public int NeedUserLevel;
    public int NeedUserVipLevel;
    public int NeedMoney;
    public int NeedGold;
    public int BrokerNum;
    public int AssistantNum;
    public string OpenSkill;
    public string OpenCopy;
    public int MaxOpenBoss;
}
