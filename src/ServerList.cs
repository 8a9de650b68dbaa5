/*
 * Reads the server list from JSON and looks servers up in it. ServerInfo fills one entry from
 * MiniJsonData and keeps its constructor defaults when any of the three optional keys is absent.
 * ServerList exposes the base class's dataList as serverlist and searches it linearly.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerInfo : IJsonSerialize
{
	public int serverID;					//服务器ID
	public string serverName;				//服务器名
	public string serverHost;				//服务器IP
	public int serverPort;					//服务器端口
    public string platServerId;             //平台上服务器ID
	public E_ServerState state;				//服务器状态
    public bool CanOpenGift;
    public bool CanShare;


	/// <summary>
	/// These defaults survive when the optional keys are missing: both flags stay true and
	/// platServerId stays null.
	/// </summary>
	public ServerInfo()
	{
		this.serverID = -1;
		this.serverName = string.Empty;
		this.serverHost = string.Empty;
		this.serverPort = -1;
        CanOpenGift = CanShare = true;

		this.state = E_ServerState.Close;
	}

	public void Deserialize(MiniJsonData jsondata)
    {
        serverID = (int)jsondata["serverId"];
        serverName = jsondata["serverName"].ToString();
        serverHost = jsondata["serverHost"].ToString();
        serverPort = (int)jsondata["serverPort"];
        state = (E_ServerState)(int)jsondata["state"];
        if (jsondata.hasKey("platformServerId"))
        {
            platServerId = jsondata["platformServerId"].ToString();
            
        }
        if (jsondata.hasKey("giftState"))
        {
            // Only the value 1 enables the flag; 0 or any other number disables it.
            CanOpenGift = (int)jsondata["giftState"] == 1;
        }
        if (jsondata.hasKey("shareState"))
        {
            CanShare = (int)jsondata["shareState"] == 1;
        }
    }
}

public class ServerList :JsonListBase<ServerInfo>
{
	public ServerList()
	{
		serverlist = new List<ServerInfo>();
	}
	public List<ServerInfo> serverlist
    {
        get { return dataList; }
        set { dataList = value; }
    }
	
	/// <summary>
	/// Returns the first server with that ID, or null when none matches.
	/// </summary>
	public ServerInfo FindServerByID(int id)
	{
		foreach(ServerInfo serverinfo in this.serverlist)
		{
			if(serverinfo.serverID == id)
			{
				return serverinfo;
			}
		}
		return null;
	}
   /// <summary>
   /// Names are compared with ordinal, case-sensitive string equality.
   /// </summary>
   public ServerInfo FindServerByName(string name)
    {
        foreach (ServerInfo serverinfo in this.serverlist)
        {
            if (serverinfo.serverName == name)
            {
                return serverinfo;
            }
        }
        return null;
    }
}
