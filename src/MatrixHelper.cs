/*
 * Maps a matrix ID, cast to MatrixType, to a fixed restraint text, with a fallback text for IDs
 * outside the five types.
 */
using UnityEngine;

public class MatrixHelper
{
	public MatrixHelper ()
	{
	}
	public static string GetRestraintInfo(MatrixMethod matrix)
	{
		switch ((MatrixType)(matrix.ID))
		{
			case MatrixType.Gold:
				return "金克木";
			case MatrixType.Wood:
				return "木克土";
			case MatrixType.Water:
				return "水克火";
			case MatrixType.Fire:
				return "火克金";
			case MatrixType.Earth:
				return "土克水";
			default:
				return "无";
		}
	}

}
