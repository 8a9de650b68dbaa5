/// <summary>
/// Wraps text in color markup of the form [RRGGBB]text[-]. The three-argument MakeTextColor picks
/// green when the first value is larger, red when it is smaller and white when they are equal; for
/// example, 5 against 3 gives [00FF00]text[-].
/// </summary>
public class TextColorHelper
{
    public static string ADDVALUE_COLOR = "00FF00";
    public static string NORMALVALUE_COLOR = "FFFFFF";
    public static string DECVALUE_COLOR = "FF0000";

    public static string MakeTextColor( string text,int value1,int value2)
    {
        string colorStr = string.Empty;

        if (value1 == value2)
        {
            colorStr = NORMALVALUE_COLOR;
        }
        else if (value1 > value2)
        {
            colorStr = ADDVALUE_COLOR;
        }
        else
        {
            colorStr = DECVALUE_COLOR;
        }
        return MakeTextColor(text, colorStr);
    }

    public static string MakeTextColor( string text,string color)
    {
        return "[" + color + "]" + text + "[-]";
    }
}
