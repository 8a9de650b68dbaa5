/// <summary>
/// A data class filled from the server's JSON (see JsonListBase&lt;T&gt;.Deserializes).
/// </summary>
public interface IJsonSerialize
{
    void Deserialize(MiniJsonData jsondata);
}
