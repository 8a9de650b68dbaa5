/*
 * Turns a JSON array of objects into a List<T>. Each T is built with its parameterless constructor
 * and filled through IJsonSerialize.Deserialize on a MiniJsonData wrapper. The static Deserializes
 * does the work, and the instance Deserialize stores its result in dataList, which Count and the
 * indexer read.
 */
using System.Collections.Generic;

//json 类型转化统一类
//【1】创建泛型类， 这个泛型T必须是实现了IJsonSerialize接口类， 或者是继承了一个有实现接口的类，例子，item。
//【2】在其他类中直接调用Deserilizes方法，实现json数据含有对象的全部解析。注意： 只能用传进来的。
public class JsonListBase<T> where T : IJsonSerialize,new()
{
    /// <summary>
    /// 数据
    /// </summary>
    public List<T> dataList;

    public JsonListBase() {}

    /// <summary>
    /// 数量属性
    /// </summary>
    public int Count
    {
        get
        {
            // Count reports 0 before Deserialize runs, while the indexer would throw on the null
            // dataList.
            if (dataList == null)
                return 0;
            else
                return dataList.Count;
        }
    }

    /// <summary>
    /// 反序列化函数
    /// 子类一定要重写
    /// </summary>
    /// <param name="jsondata"></param>
    //virtual 虚方法 这个方法里面包含需要泛型json解析的东东，而且操作了T的字段
    public virtual void Deserialize(List<object> jsondata)
    {
        dataList = Deserializes(jsondata);
    }

    //mini数据 中括号索引方法，操作数据的时候，根据拥有的对象进行操作
    public virtual T this[int index]
    {
        get
        {
            return dataList[index];
        }
    }


    //build new对象。json里面关于泛型解析的公式。无论是什么数据，最后集合都是object类型的
    public static List<T> Deserializes(List<object> jsondata)
    {
        List<T> dataList=new List<T>();
        // A null or empty array gives an empty list, never null.
        if (jsondata != null && jsondata.Count > 0)
        {
            jsondata.ForEach(delegate(object jsonData)
            {
                T t = new T();
                t.Deserialize(new MiniJsonData(jsonData));
                dataList.Add(t);
            });
        }
        return dataList;
    }

    public static List<T> Deserializes(string strdata)
    {
        return Deserializes(new MiniJsonData(strdata).listData);
    }
}
