/// <summary>
/// A callback queued to run on the main thread (MonoMainScene.mainCallBack).
/// </summary>
public interface ICallEvent
{
    void CallEvent();
}
