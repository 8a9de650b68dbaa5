using System;
using UnityEngine;



    /// <summary>
    /// Tracks one outgoing request by address, send time and timeout type; IsOver starts false and
    /// is not set by the constructor.
    /// </summary>
    public class NetSenderUrl
    {
        /// <summary>
        /// 发送的地址
        /// </summary>
        public string url;


        /// <summary>
        /// 当前发送的时间
        /// </summary>
        public DateTime time;


        /// <summary>
        /// 是否已经超时
        /// </summary>
        public bool IsOver;

        /// <summary>
        /// 超时类型
        /// </summary>
        public TimeoutType type;

        public NetSenderUrl(string url, DateTime time,TimeoutType type)
        {
            this.url = url;
            this.time = time;
            this.type = type;
        }


    }
