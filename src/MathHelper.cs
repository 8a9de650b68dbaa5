/*
 * Static numeric helpers: truncating decimals, stepping through grid coordinates in a fixed order,
 * and rounding a size up to 256, 512, 1024 or 2048.
 */
using UnityEngine;

public class MathHelper
{

	public MathHelper()
	{
	}

	/// <summary>
	/// Truncates toward zero: 3.14159 with length 2 gives 314.159, cut to 314, then 3.14.
	/// </summary>
	public static float ReservationFloat(float num, int length)
	{
		float temp = Mathf.Pow(10, length);
		float temp2 = (long)(num * temp);
		return (temp2 / temp);
	}

	/// <summary>
	/// Starting at (0,0), successive calls give (1,0), (0,1), (1,1), (2,0), (2,1), (0,2), (1,2),
	/// (2,2), (3,0).
	/// </summary>
	public static Vector2 NextVector2(Vector2 pos)
	{
		if (pos.x == pos.y)
		{
			return new Vector2(pos.x + 1, 0);
		}
		else
			if (pos.x - pos.y == 1)
		{
			return new Vector2(0, pos.y + 1);
		}
		else if (pos.x > pos.y)
		{
			return new Vector2(pos.x, pos.y + 1);
		}
		else
		{
			return new Vector2(pos.x + 1, pos.y);
		}
	}

    /// <summary>
    /// For example, 300 gives 512 and 257 gives 512, while anything above 1024 gives 2048.
    /// </summary>
    public static int MakeQuadratic(int num)
    {
        if (num < 257)
        {
            return 256;
        }
        else if (num < 513)
        {
            return 512;
        }
        else if (num < 1025)
        {
            return 1024;
        }
        else
        {
            return 2048;
        }
    }
}
