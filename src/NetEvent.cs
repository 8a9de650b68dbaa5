/*
 * Holds a received network payload together with the callback that handles it, so the handling can
 * run later; CallEvent passes receiveData to callFun and throws if callFun is null.
 */
using UnityEngine;

    public class NetEvent : ICallEvent
    {


        /// <summary>
        /// 接受到的数据
        /// </summary>
        public NetReceive receiveData
        {
            get;
            set;
        }

        /// <summary>
        /// 处理数据
        /// </summary>
        public NetManager.callback callFun
        {
            get;
            set;
        }


        public NetEvent(NetReceive receiveData, NetManager.callback callFun)
        {
            this.callFun = callFun;
            this.receiveData = receiveData;
        }

        public void CallEvent()
        {
            callFun(receiveData);
        }

    }
