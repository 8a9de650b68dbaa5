using System.Text.RegularExpressions;

/// <summary>
/// Checks of what the player types for an account: an e-mail address, a letters-and-digits password.
/// </summary>
public static class StringVerify
{
    private static readonly Regex EmailRegex = new Regex(@"^[A-Za-z0-9._%+\-]+@[A-Za-z0-9\-]+(\.[A-Za-z0-9\-]+)*\.[A-Za-z]{2,}$");
    private static readonly Regex NumAndCharRegex = new Regex(@"^[A-Za-z0-9]+$");

    /// <summary>
    /// True for name@domain.tld (e.g. "a.b@mail.com").
    /// </summary>
    public static bool IsValidEmail(string str)
    {
        return !string.IsNullOrEmpty(str) && EmailRegex.IsMatch(str);
    }

    /// <summary>
    /// True when the text is not empty and holds only ASCII letters and digits.
    /// </summary>
    public static bool IsNumAndChar(string str)
    {
        return !string.IsNullOrEmpty(str) && NumAndCharRegex.IsMatch(str);
    }
}
