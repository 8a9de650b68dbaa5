/*
 * Reads one past boss fight from JSON: time, record ID, win state, and boss name and icon. The
 * star's player fields are read from the same JSON object into a VsBossRecordStar.
 */
using UnityEngine;


public class SVBOldFightItem : IJsonSerialize
{
    public System.DateTime FightTime;
    public VsBossRecordStar FightStar;
    public int State;
    public string BossName;
    public string BossIcon;
    public int ReloadID;

    public void Deserialize(MiniJsonData jsondata)
    {
        FightTime = Global.GetWebDate(jsondata["fightTime"].ToString());
        ReloadID = (int)jsondata["fightRecordId"];
        FightStar = new VsBossRecordStar();
        FightStar.Deserialize(jsondata);
        BossName = jsondata["bossName"].ToString();
        BossIcon = jsondata["bossIcon"].ToString();
        State = (int)jsondata["winState"];
    }
}
