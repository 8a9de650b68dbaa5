
/// <summary>
/// Holds one reply in a mail conversation. A missing content value becomes an empty string, and
/// EmailData.DeserializesChat drops replies with empty content.
/// </summary>
public class EmailChatItem : IJsonSerialize
{
    public string ReplyTime;
    public string ReplyName;
    public string ReplyContent;

    public EmailChatItem()
    {
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        ReplyTime = jsondata["time"].ToString();
        ReplyName = jsondata["name"].ToString();
        if (jsondata["content"] != null)
            ReplyContent = jsondata["content"].ToString();
        else
            ReplyContent = string.Empty;
    }
}
