/// <summary>
/// Marker for the row types of a BaseData&lt;T&gt; table.
/// </summary>
public interface IBaseData
{
}
