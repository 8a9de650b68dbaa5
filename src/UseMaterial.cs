using System;

/// <summary>
/// 使用材料时的数据容器
/// </summary>
public class UseMaterial
{
    /// <summary>
    /// 选定的 材料数据
    /// </summary>
    public ICard UseData;

    /// <summary>
    /// 选定的件数
    /// </summary>
    public int Count;

    /// <summary>
    /// 材料的类型
    /// </summary>
    public RewardType Type;

    /// <summary>
    /// 静态ID
    /// </summary>
    public int ID;

    /// <summary>
    /// 名称
    /// </summary>
    public string Name;


    public UseMaterial()
    {

    }
    /// <summary>
    /// Name stays null with this overload.
    /// </summary>
    public UseMaterial(int ID, RewardType Type, int Count, ICard UseData)
    {
        this.ID = ID;
        this.Type = Type;
        this.Count = Count;
        this.UseData = UseData;
    }

    public UseMaterial(int ID, RewardType Type, string Name, int Count, ICard UseData)
    {
        this.ID = ID;
        this.Type = Type;
        this.Count = Count;
        this.UseData = UseData;
        this.Name = Name;
    }
}
