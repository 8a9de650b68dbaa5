/// <summary>
/// Pairs one item with UI selection and lock flags, both starting false.
/// </summary>
public class ItemSelect<T>
{
    public T itemData;
    public bool selected;//被点击选择状态
    public bool locked;//锁定状态

    public ItemSelect(T itemData)
    {
        this.itemData = itemData;
        selected = false;
        locked = false;
    }
}
