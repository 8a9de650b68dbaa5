/// <summary>
/// Parses a robbery fight record entirely through FightRecordItem's Deserialize, adding only a
/// catch that logs any exception's message, data, source, stack trace and inner exception through
/// UnityEngine.Debug.LogError.
/// </summary>
public class RobFightRecord : FightRecordItem
{
    public RobFightRecord() {}

    /// <summary>
    /// 用jsonData实例化
    /// </summary>
    /// <param name="jsondata"></param>
    public RobFightRecord(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }

    public override void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            base.Deserialize(jsondata);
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
