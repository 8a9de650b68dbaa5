/// <summary>
/// 用户相关拓展数据
/// </summary>
public class ExtUser
{
	/// <summary>
	/// Every field is a string, with defaults matching those GetExtUser assigns before real player
	/// data.
	/// </summary>
	public string playerId = string.Empty;
	public string roleName = "百战三界";
	public string roleLevel = "1";
	public string serId = string.Empty;
	public string zoneName = string.Empty;
	public string gold = "0";
	public string vipLV = "1";
	public string partyName = "无帮派";
}
