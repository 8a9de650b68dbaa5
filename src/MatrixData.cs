/*
 * Holds formation rows with an ID index built lazily by GetMatrix, which returns null on a miss or
 * failure. The rows array is kept, so GetRestraintMatrix can scan it for the first row whose
 * RestraintID matches, returning null when none does.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 阵法配置表数据类
/// </summary>
public class MatrixData : ScriptableObject
{
	public MatrixMethod[] data;

	Dictionary<int,MatrixMethod> dicDate;
	
    public void Init()
    {
        dicDate = new Dictionary<int, MatrixMethod>();
        for (int i = 0; i < data.Length; i++)
        {
            dicDate.Add(data[i].ID, data[i]);
        }
    }
	
    public MatrixMethod GetRestraintMatrix(int id)
    {
        for (int i = 0, j = data.Length; i < j; i++)
        {
            MatrixMethod method = data[i];
            if (method.RestraintID == id)
            {
                return method;
            }
        }
        return null;
    }

	public MatrixMethod GetMatrix(int key)
	{
        try
        {
            if (dicDate == null)
            {
                Init();
            }

            return dicDate[key];
        }
        catch
        {

        }

        return null;
	}
}
