/// <summary>
/// 同意回调接口
/// </summary>
public class MainCallEvent : ICallEvent
{
    public object funParams;
    public CallBack callBack;
    public MainCallEvent(object prarm, CallBack callFun)
    {
        funParams = prarm;
        callBack = callFun;
    }
    public delegate void CallBack(object obj);

    public void CallEvent()
    {

        // Calls the stored delegate with the stored parameter; a null callBack throws
        // NullReferenceException.
        callBack(funParams);
    }
}
