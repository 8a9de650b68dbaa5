/*
 * Builds and shows the scrollable server list used for switching servers. The first Open, while
 * ServerList is unset, fills the grid with a history section, then every listed server. The
 * history section has one item per account the user holds on a listed server. Once ServerList is
 * set, later calls reuse the built items, ignore the argument and only tween the panel in. Each
 * item's click goes to onFinish, which LoginMainScene sets to adopt the chosen server.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIChangeServer : UIBase
{
    public List<ServerInfo> ServerList;
    public UIBase ServersPanel;
    public UIBase ServersScoll;
    public UIServerItem.OnFinsh onFinish;
    public UIServerItem uiServerItem;
    public UIGrid GridParent;
    public GameObject HistoryTitle;
    public GameObject ServerTitle;
    UIScrollView serversView;
    protected override void Awake()
    {
        base.Awake();
		// The tween targets ServersPanel, not this object.
		TweenBehavior = new UIOneTween (ServersPanel);
    }

    public void Open(List<ServerInfo> ServerList)
    {
        if (this.ServerList == null)
        {
            this.ServerList = ServerList;

            bool isHistoryTitle = true;

            List<UserServerAcc> userServers = Global.GetInstance().useracc.userServerAccs;

            int itemCoute = 0;
            // Each account server whose ID matches a listed server adds an item showing the
            // account name and level; the history title is added before the first one.
            if (userServers != null && userServers.Count > 0)
            {
                foreach (var userserver in userServers)
                {
                    foreach (var serverinfo in ServerList)
                    {
                        if (userserver.ServerID == serverinfo.serverID)
                        {
                            itemCoute++;
                            if (isHistoryTitle)
                            {
                                isHistoryTitle = false;
                                PrefabHelper.InstantiatePrefab(HistoryTitle, GridParent.gameObject, true);
                            }

                            GameObject ob = PrefabHelper.InstantiatePrefab(uiServerItem.gameObject, GridParent.gameObject, true);

                            UIServerItem uiItem = ob.GetComponent<UIServerItem>();

                            uiItem.SetUserInfo(userserver, serverinfo);

                            uiItem.onFinsh = onFinish;
                        }
                    }
                }
            }

            // The server title appears only when a history section exists; it counts toward
            // itemCoute, but the history title does not.
            if (!isHistoryTitle)
            {
                itemCoute++;
                PrefabHelper.InstantiatePrefab(ServerTitle, GridParent.gameObject, true);
            }            
            isHistoryTitle = true;
            foreach (var info in ServerList)
            {
                itemCoute++;
                if (isHistoryTitle)
                {
                    isHistoryTitle = false;
                }
                GameObject ob = PrefabHelper.InstantiatePrefab(uiServerItem.gameObject, GridParent.gameObject, true);

                UIServerItem uiItem = ob.GetComponent<UIServerItem>();

                uiItem.serverInfo = info;

                uiItem.onFinsh = onFinish;
            }
            GridParent.repositionNow = true;

            if (serversView == null)
            {
                serversView = ServersPanel.GetComponent<UIScrollView>();
            }
            // Fewer than 7 entries reset the scroll position, and 7 or more use SetResetHeight;
            // for example, 2 history items, the server title and 3 servers give 6.
            if (itemCoute < 7)
            {
                serversView.SetResetPosition();
            }
            else
            {
                serversView.SetResetHeight();
            }
        }
		TweenBehavior.Show (true);
			
    }

    public void Close(OnBack onBack)
    {
		TweenBehavior.Show (false, onBack);
    }
}
