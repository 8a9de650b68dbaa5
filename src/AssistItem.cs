/// <summary>
/// Holds one assisting player's profile and the role card tied to them, and exposes it through
/// IPlayer. PlayerID returns PlayerId unchanged, and IsCustomHeader is true only when Icon is
/// exactly "custom". PlayerName wraps Name in an NGUI color tag taken from
/// TarghtCard.GetQualityColor() and closes it with "[-]", so TarghtCard must be set before
/// PlayerName is read. Failures inside Deserialize are caught and logged through
/// UnityEngine.Debug.LogError.
/// </summary>
public class AssistItem : IJsonSerialize,IPlayer
{
    public int PlayerId;
    public string Name;
    public int Level;
    public int FightForce;
    public int Type;
    public int Quality;
    public string Icon;
    public RoleCard TarghtCard;

    public AssistItem() {}

    /// <summary>
    /// 用jsonData实例化
    /// </summary>
    /// <param name="jsondata"></param>
    public AssistItem(MiniJsonData jsondata)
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
            //使用 object['key']获取的对象，若需要转为Number类型,可以调用 object.toNumber()转为Double类型
            //可调用 object.toEInt()转为int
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
            return Icon == "custom" ? true : false;
        }
    }

    public int PlayerID
    {
        get { return PlayerId; }
    }
    public string PlayerName
    {
        get { return "[" + TarghtCard.GetQualityColor() + "]" + Name + "[-]"; }
    }

    public RoleCard GetCard()
    {
        return TarghtCard;
    }
    #endregion

}
