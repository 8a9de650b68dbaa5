//客栈数据
public class InnCardItem : IJsonSerialize, IPlayer
{
    public int PlayerId;
    public string Name;
    public string Icon;
    public bool HasWin;

    public RoleCard TarghtCard;//卡牌数据只用到了staticID

    public InnCardItem() 
    { }

    /// <summary>
    /// 用jsonData实例化
    /// </summary>
    /// <param name="jsondata"></param>
    public InnCardItem(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }

    /// <summary>
    /// 反序列化函数
    /// 子类一定要重写
    /// </summary>
    /// <param name="jsondata"></param>
    public virtual void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            // Keys read are playerId, playerName, staticId and icon, and the card is built from
            // staticId alone. A failure is logged, and fields set before it are kept.
            PlayerId = (int)jsondata["playerId"];
            Name = (string)jsondata["playerName"];
            TarghtCard = new RoleCard((int)jsondata["staticId"]);
            // ToString turns the icon value into text that IsCustomHeader compares with "custom".
            Icon = jsondata["icon"].ToString();
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError(e.Message + "; Data:" + e.Data
                + ";Source: " + e.Source
                + ";Source:" + e.StackTrace
                + ";InnerException:" + e.InnerException);
        }
    }

    #region IPlayer成员
    public bool IsCustomHeader
    {
        get
        {
            // Exact, case-sensitive match.
            return Icon == "custom" ? true : false;
        }
    }

    public int PlayerID
    {
        get { return PlayerId; }
    }
    public string PlayerName
    {
        // If Deserialize stopped before staticId, TarghtCard is null and this throws
        // NullReferenceException; otherwise Name is wrapped in the card's NGUI quality color.
        get { return "[" + TarghtCard.GetQualityColor() + "]" + Name + "[-]"; }
    }

    public RoleCard GetCard()
    {
        return TarghtCard;
    }
    #endregion
}
