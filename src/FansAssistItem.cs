//粉丝协助数据
using System;
using System.Collections.Generic;
public class FansAssistItem : IJsonSerialize
{
    public int TotalCount;
    public int HasCount;
    public List<GuildMember> guildMembers = new List<GuildMember>();
    public FansAssistItem() {}

    /// <summary>
    /// 用jsonData实例化
    /// </summary>
    /// <param name="jsondata"></param>
    public FansAssistItem(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }

    /// <summary>
    /// Reads the help quota and member list, marks each member whose player ID is in the
    /// comma-separated reqHelpInfo, and then removes the local user from the list.
    /// </summary>
    public void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            TotalCount = (int)jsondata["helpMax"];
            HasCount = (int)jsondata["helpCount"];
            List<object> data = jsondata["memberList"] as List<object>;
            string[] _helpList = { };

            GuildMember myInfo = new GuildMember();

            if (data != null && data.Count > 0)
            {
                // A missing or empty memberList keeps the previous guildMembers, which are
                // re-marked below.
                guildMembers = JsonListBase<GuildMember>.Deserializes(data);
            }
            string reqHelpInfo = jsondata["reqHelpInfo"].ToString();
            if (reqHelpInfo != string.Empty && reqHelpInfo != null)
            {
                 _helpList = reqHelpInfo.Split(',');
            }
            foreach (GuildMember guildmember in guildMembers)
            {
                
                // Marks are reset first. With reqHelpInfo "12,,34", FansState 1 and
                // FansAssistState true are then set for players 12 and 34 only.
                guildmember.FansState = 0;
                guildmember.FansAssistState = false;
                for (int i = 0; i < _helpList.Length; i++)
                {
                    if (_helpList[i] != null && _helpList[i] != string.Empty)
                    {
                        // A non-numeric entry throws in int.Parse, leaving later members
                        // unprocessed and the local user still listed.
                        if (guildmember.playerid == int.Parse(_helpList[i]))
                        {
                            
                            guildmember.FansState = 1;
                            guildmember.FansAssistState = true;
                        }
                    }

                }
                if (guildmember.playerid == Global.GetInstance().user.playerid)
                {
                    myInfo = guildmember;
                }
            }
            // myInfo starts as a new GuildMember outside the list, so Remove changes nothing when
            // the local user is absent.
            guildMembers.Remove(myInfo);
           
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
