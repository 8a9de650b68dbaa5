/*
 * Main server panel showing the selected server and three buttons. Open attaches handlers that
 * report EnterGame, ChangeUser or ChangeServer through onFinsh, and Close detaches them, so the
 * buttons do nothing while the panel is closed.
 */
using UnityEngine;
public class UIServerShow : UIBase
{
    public UILabel LabUserName;
    public UILabel LabServerName;
    public GameObject ChangeUser;
    public GameObject ChangeServer;
    public GameObject EnterGame;
    ServerInfo info;
    /// <summary>
    /// Starts true, so the first Open does not tween in; Close tweens out only from a shown state,
    /// and repeated Open or Close calls tween once.
    /// </summary>
    bool isshow = true;
    public ServerInfo nowServer
    {
        get { return info as ServerInfo; }
        set
        {
            // Updates the name label and its state colour; a null value throws.
            info = value as ServerInfo;
            ServerStateView.SetServerState(LabServerName, info.serverName, info.state);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        TweenBehavior =new UIOneTween(this);
    }

    /// <summary>
    /// Detaches only the change-server button and blanks the server name, leaving the enter and
    /// change-user handlers in place.
    /// </summary>
    public void Clear()
    {
        UIEventListener.Get(ChangeServer).onClick =null;
        LabServerName.text = string.Empty;
    }

    public delegate void OnFinsh(ServerShowType type);

    public OnFinsh onFinsh;

    public void Open()
    {
        UIEventListener.Get(EnterGame).onClick = (GameObject obj) =>
        {
            if (onFinsh != null)
            {
                onFinsh(ServerShowType.EnterGame);
            }
        };
        UIEventListener.Get(ChangeUser).onClick = (GameObject obj) =>
        {
            if (onFinsh != null)
            {
                onFinsh(ServerShowType.ChangeUser);
            }
        };
        UIEventListener.Get(ChangeServer).onClick = (GameObject obj) =>
        {
            if (onFinsh != null)
            {
                onFinsh(ServerShowType.ChangeServer);
            }
        };
        if (!isshow)
        {
            TweenBehavior.Show(true);
        }
        isshow = true;
    }

    public void Close(OnBack onFinsh)
    {
        UIEventListener.Get(EnterGame).onClick = null;
        UIEventListener.Get(ChangeUser).onClick = null;
        UIEventListener.Get(ChangeServer).onClick = null;
        if (isshow)
        {
            TweenBehavior.Show(false, onFinsh);
        }
        isshow = false;
    }
}
