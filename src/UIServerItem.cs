/*
 * Renders server entries. ServerStateView maps a server state to a badge sprite or a name colour.
 * UIServerItem shows either a plain server with its state badge or an account history entry with
 * name and level, and reports clicks with its stored ServerInfo.
 */
using UnityEngine;

/// <summary>
/// Close and Maintain share one sprite name and one colour, and Open and Recommend share OpenColor.
/// </summary>
public struct ServerStateView
{
    public static string Close = "登入_维护";
    public static Color CloseColor = new Color(0.67f, 0.67f, 0.67f);
    public static string Open = "登入_流畅";
    public static Color OpenColor = new Color(0, 254f / 255f, 0);
    public static string Maintain = "登入_维护";
    public static string Busy = "登入_爆满";
    public static Color BusyColor = new Color(229f / 255f, 0, 18f / 255f);
    public static string Recommend = "登入_推荐";

    /// <summary>
    /// The text is always set; a state outside the five listed leaves the previous sprite.
    /// </summary>
    public static void SetServerState(UILabel LabSerName,UISprite uiSerType, string serverName, E_ServerState state)
    {
        LabSerName.text = serverName;
        if (state == E_ServerState.Busy)
        {
            uiSerType.spriteName = Busy;
        }
        else if (state == E_ServerState.Close)
        {
            uiSerType.spriteName = Close;
        }
        else if (state == E_ServerState.Maintain)
        {
            uiSerType.spriteName = Maintain;
        }
        else if (state == E_ServerState.Open)
        {
            uiSerType.spriteName = Open;
        }
        else if (state == E_ServerState.Recommend)
        {
            uiSerType.spriteName = Recommend;
        }
    }

    /// <summary>
    /// Text and colour change only for the five listed states; any other state leaves the label as
    /// it was.
    /// </summary>
    public static void SetServerState(UILabel LabSerName, string serverName, E_ServerState state)
    {
        if (state == E_ServerState.Busy)
        {
            LabSerName.text = serverName;
            LabSerName.color = BusyColor;
        }
        else if (state == E_ServerState.Close)
        {
            LabSerName.text = serverName;
            LabSerName.color = CloseColor;
        }
        else if (state == E_ServerState.Maintain)
        {
            LabSerName.text = serverName;
            LabSerName.color = CloseColor;
        }
        else if (state == E_ServerState.Open)
        {
            LabSerName.text = serverName;
            LabSerName.color = OpenColor;
        }
        else if (state == E_ServerState.Recommend)
        {
            LabSerName.text = serverName;
            LabSerName.color = OpenColor;
        }
    }
}

public class UIServerItem : UIBase
{
    public UISprite uiSerType;
    ServerInfo info;
    public UILabel LabSerName;
    public UILabel LabUserName;
    public ServerInfo serverInfo
    {
        get { return info; }
        // Assigning shows the state badge and hides the account label; SetUserInfo does the
        // reverse and skips the state display.
        set {
            info = value;
            ServerStateView.SetServerState(LabSerName, uiSerType, info.serverName, info.state);
            LabUserName.gameObject.SetActive(false);
        }
    }

    public void SetUserInfo(UserServerAcc userServer, ServerInfo info)
    {
        this.info = info;
        LabSerName.text = info.serverName;
        // Shown as name(level); a name Hero at level 12 gives Hero(12).
        LabUserName.text = userServer.UserName + "(" + userServer.LV + ")";
        uiSerType.gameObject.SetActive(false);
    }

    public delegate void OnFinsh(ServerInfo serverInfo);

    public OnFinsh onFinsh;
    /// <summary>
    /// Passes whichever ServerInfo the property or SetUserInfo stored last.
    /// </summary>
    public void OnClick()
    {
        if (onFinsh != null)
        {
            onFinsh(info);
        }
    }
}
