/*
 * Describes one sect in a counter table. The serialized fields carry its ID, names, an Intro text
 * and the ID of the sect it counters. Three XmlIgnore properties work these values out on first
 * read: the bonus and penalty texts come from one split of Intro, and the countered sect is
 * fetched from the global matrix data and kept.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// 门派克制 数据 + 逻辑
/// </summary>
[Serializable]
public class MatrixMethod
{
    /// <summary>
    /// 序号
    /// </summary>
    public int ID;
    /// <summary>
    /// 职业
    /// </summary>
    public string Name;
    /// <summary>
    /// 控件用名称UI丽
    /// </summary>
    public string SmallName;
    /// <summary>
    /// 介绍
    /// </summary>
    public string Intro;
    /// <summary>
    /// 被克制职业ID
    /// </summary>
    public int RestraintID;
    /// <summary>
    /// Filled together with _decInfo by whichever getter runs first. Intro needs at least one
    /// comma: "a,b" gives "a" here and "b" for decInfo.
    /// </summary>
    private string _addInfo;
    /// <summary>
    /// 给自己加成信息
    /// </summary>
    [XmlIgnore]
    public string addInfo
    {
        get
        {
            if (string.IsNullOrEmpty(_addInfo))
            {
                string[] ss = Intro.Split(',');
                _addInfo = ss[0];
                _decInfo = ss[1];
            }
            return _addInfo;
        }
    }
    private string _decInfo;
    /// <summary>
    /// 克制对方减少信息
    /// </summary>
    [XmlIgnore]
    public string decInfo
    {
        get
        {
            if (string.IsNullOrEmpty(_decInfo))
            {
                string[] ss = Intro.Split(',');
                _addInfo = ss[0];
                _decInfo = ss[1];
            }
            return _decInfo;
        }
    }

    private MatrixMethod _restraintMatrix;
    /// <summary>
    /// 被克制方法门派
    /// </summary>
    [XmlIgnore]
    public MatrixMethod restraintMatrix
    {
        get
        {
            if (_restraintMatrix == null)
            {
                // Kept once GetMatrix returns a sect; a null result is looked up again on the next
                // read.
                _restraintMatrix = Global.GetInstance().matrixData.GetMatrix(RestraintID);
            }
            return _restraintMatrix;
        }
    }
}
