/// <summary>
/// Formats text for display: game-table text (talks) and money amounts.
/// </summary>
public static class TextFormatHelper
{
    /// <summary>
    /// The placeholder a table text uses for the player's own name.
    /// </summary>
    public const string PLAYER_NAME = "{name}";

    /// <summary>
    /// Table text for display: "\n" written as two characters becomes a line break and {name}
    /// becomes the player's name. Null gives an empty string.
    /// </summary>
    public static string FormatGameText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        string result = text.Replace("\\n", "\n");
        if (result.Contains(PLAYER_NAME))
        {
            User user = Global.GetInstance().user;
            result = result.Replace(PLAYER_NAME, user != null && user.name != null ? user.name : string.Empty);
        }
        return result;
    }

    /// <summary>
    /// An amount for the narrow money labels: below 100000 as it is, above in units of 万 (10000),
    /// rounded down, e.g. 2597758 gives "259万".
    /// </summary>
    public static string FormatMoneyText(int money)
    {
        if (money < 100000)
        {
            return money.ToString();
        }
        return (money / 10000) + "万";
    }
}
