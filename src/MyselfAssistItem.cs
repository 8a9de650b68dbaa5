/*
 * Parses the player's own assist quota and the members they have helped. Deserialize takes the
 * remaining count as helpMax minus helpCount and rebuilds the member list when memberList is
 * non-empty. It reads helpInfo as ';'-separated "playerId:state" pairs. Each member with a
 * matching pair gets MyState and MyselfState, which is true only for state 1, and is appended to
 * fansMembers.
 */
using System;
using System.Collections.Generic;
//我的协助数据
public class MyselfAssistItem : IJsonSerialize
{
    public int TotalCount;
    public int CurrentCount;
    public int helpEnergy;
    public List<GuildMember> fansMembers = new List<GuildMember>(); 
    private List<GuildMember> guildMembers = new List<GuildMember>();
    
    public MyselfAssistItem() {}

    /// <summary>
    /// 用jsonData实例化
    /// </summary>
    /// <param name="jsondata"></param>
    public MyselfAssistItem(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            TotalCount = (int)jsondata["helpMax"];
            // Example: helpMax 5 and helpCount 2 give CurrentCount 3.
            CurrentCount = TotalCount - (int)jsondata["helpCount"];
            helpEnergy = (int)jsondata["helpEnergy"];
            List<object> data = jsondata["memberList"] as List<object>;
            string[] _helpList=new string[0];
            
            if (data != null && data.Count > 0)
            {
                guildMembers = JsonListBase<GuildMember>.Deserializes(data);
            }
            string helpInfo = jsondata["helpInfo"].ToString();
            if (helpInfo != null && helpInfo != string.Empty)
            {
                 _helpList = helpInfo.Split(';');
                 
            }
            foreach (GuildMember guildmember in guildMembers)
            {

                for (int i = 0; i < _helpList.Length; i++)
                {
                    if (_helpList[i] != null && _helpList[i] != string.Empty)
                    {
                        string[] states = _helpList[i].Split(':');
                        
                        // A non-numeric ID, or a matching pair with no ':' part, throws and stops
                        // the loop, keeping the matches found so far.
                        if (int.Parse(states[0]) == guildmember.playerid)
                        {
                            guildmember.MyState = int.Parse(states[1]);
                            guildmember.MyselfState = guildmember.MyState == 1 ? true : false; 
                            // fansMembers is never cleared here, so a second Deserialize appends
                            // again, and an ID listed twice adds its member twice.
                            fansMembers.Add(guildmember);
                        }
                    }
                 }
            }
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError(e.Message + "; Data:" + e.Data
                + ";Source: " + e.Source
                + ";Source:" + e.StackTrace
                + ";InnerException:" + e.InnerException);
        }
    }
}
