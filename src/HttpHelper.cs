/*
 * Sends HTTP requests in three ways. A Unity WWW coroutine (LoadWWWForm) is started on
 * MonoMainScene.mono by the WWWForm overload of AsynSendData. SendData makes a blocking
 * WebRequest. The other AsynSendData overload queues ReadCallBack on the thread pool with a
 * RequestState. The asynchronous paths pass the response text and the original NetSenderUrl to an
 * OnFinish delegate, decompressing deflate bodies with DeflateHelper first. The thread-pool path
 * records failures in NetManager's timeout state.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Http访问工具类
/// </summary>
public class HttpHelper
{
    public HttpHelper()
    {

    }

    public static string ErrorStr;

    /// <summary>
    /// Counter appended to request URLs as a query value. LoadWWWForm and SendData both use it.
    /// </summary>
    private static int id = 0;

    /// <summary>
    /// 异步发送数据
    /// </summary>
    /// <param name="url">Url地址</param>
    /// <param name="data">请求的数据</param>
    /// <param name="method">请求的方式</param>
    /// <param name="OnFinish">处理过程的回调方法</param>
    public static void AsynSendData(NetSenderUrl sendUrl, WWWForm data, HttpMethod method, bool iszip, string head, OnFinish onFinish)
    {
        // Only the url, form, header and callback reach the coroutine. The method and iszip
        // arguments are not passed on.
        MonoMainScene.mono.StartCoroutine(LoadWWWForm(sendUrl, data, head, onFinish));
    }

    public static IEnumerator LoadWWWForm(NetSenderUrl sendUrl, WWWForm data, string head, OnFinish onFinish)
    {
        Dictionary<string, string> di = new Dictionary<string, string>();
        // The sessionId header is sent only when head is non-null.
        if (head != null)
            di.Add("sessionId", head);

        WWW getData;
        if (data != null)
        {
            // The counter gives each request its own query string. For example, id 5 produces
            // url?stimerid=5.
            getData = new WWW(sendUrl.url + "?stimerid=" + id, data.data, di);
        }
        else
        {
            getData = new WWW(sendUrl.url + "?stimerid=" + id, null, di);
        }

        // The counter value is read before this check. When it is above 10000 it is reset to 0 and
        // then incremented, so the following request uses 1.
        if (id > 10000)
        {
            id = 0;
        }
        id++;
        // The coroutine resumes on Unity's main thread once the download finishes.
        yield return getData;

            // On an error the message is only logged, and onFinish is not invoked.
            if (getData.error != null)
            {
                Debug.Log(getData.error);
            }
            else
            {
                string acKey = "ACCEPT-ENCODING";

                // The header key is looked up in upper case, and Contains guards against a null
                // header dictionary.
                if (Contains(getData.responseHeaders, acKey) && getData.responseHeaders[acKey] == "deflate")
                {

                    string rd = DeflateHelper.DeflateDecompress(getData.bytes);
                    onFinish(rd, sendUrl);

                }
                else
                {
                    onFinish(getData.text, sendUrl);
                }
            }
    }

    /// <summary>
    /// Returns false for a null dictionary instead of throwing.
    /// </summary>
    public static bool Contains(Dictionary<string, string> responseHeaders, string key)
    {
        if (responseHeaders != null)
        {
            return responseHeaders.ContainsKey(key);
        }
        return false;
    }

    /// <summary>
    /// 发送数据的方法
    /// </summary>
    /// <param name="url">Url地址</param>
    /// <param name="data">请求的数据</param>
    /// <param name="method">请求的方式</param>
    public static string SendData(string url, string data, HttpMethod method)
    {
        // Incremented before use, so the first call sends id=1. This path has no wrap-around.
        id++;
        WebRequest request = WebRequest.Create(url + "?id=" + id);
        request.Method = method.ToString();
        // Timeout in milliseconds.
        request.Timeout = 6000;
        request.ContentType = "application/json; charset=UTF-8";
        byte[] bytedata = null;
        if (data != null)
        {
            bytedata = System.Text.Encoding.UTF8.GetBytes(data);
            Stream inputStream = new MemoryStream(bytedata);
            MemoryStream zipStream = new MemoryStream();
            // The body is sent gzip-compressed through GZipHelper, and ContentLength is the
            // compressed length.
            GZipHelper.Compress(inputStream, zipStream);
            byte[] zipped = zipStream.ToArray();
            request.ContentLength = zipped.Length;
            Stream outStream = request.GetRequestStream();
            outStream.Write(zipped, 0, zipped.Length);
            outStream.Close();
        }
        else
        {
            request.ContentLength = 0;
        }

        string result = string.Empty;

        // Only getting and reading the response are guarded. Failures there return an empty
        // string, while exceptions while writing the body propagate.
        try
        {

            WebResponse wr = request.GetResponse();
            Stream bStream = new MemoryStream(); ;
            GZipHelper.Compress(wr.GetResponseStream(), bStream);
            using (StreamReader sr = new StreamReader(bStream, System.Text.Encoding.UTF8))
            {
                result = sr.ReadToEnd();
            }
        }
        catch
        {

        }
        return result;
    }

    /// <summary>
    /// CallBack状态类，用以保存请求中的数据
    /// </summary>
    private class RequestState
    {
        public string data = null;
        public HttpMethod method;
        public byte[] bytedata;
        public WebResponse response;
        public WebRequest request;
        public OnFinish onFinish;
        public string head;
        public bool iszip = false;
        public NetSenderUrl sendUrl;
    }

    public delegate void OnFinish(string data, NetSenderUrl sendUrl);

    /// <summary>
    /// Returns right after queueing. onFinish then runs on a thread-pool thread, not on Unity's
    /// main thread.
    /// </summary>
    public static void AsynSendData(NetSenderUrl sendUrl, string data, byte[] bytedata, HttpMethod method, bool iszip, string head, OnFinish onFinish)
    {
        try
        {
            RequestState state = new RequestState();
            state.bytedata = bytedata;
            state.data = data;
            state.method = method;
            state.head = head;
            state.onFinish = onFinish;
            state.iszip = iszip;
            state.sendUrl = sendUrl;
            System.Threading.WaitCallback asyncWork = new System.Threading.WaitCallback(ReadCallBack);
            //线程池ThreadPool技术
            System.Threading.ThreadPool.QueueUserWorkItem(asyncWork, state);
        }
        catch (Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
    }

    private static void ReadCallBack(object state)
    {

        RequestState state1 = (RequestState)state;
        WebRequest request = null;
        try
        {
            // The URL is used without the id query, and NoCacheNoStore keeps cached responses from
            // being used.
            request = WebRequest.Create(state1.sendUrl.url);
            request.Method = state1.method.ToString();
            HttpRequestCachePolicy policy2 = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
            request.CachePolicy = policy2;
            request.ContentType = "application/json; charset=UTF-8";
            request.Timeout = 10000;
            if (state1.head != null)
                request.Headers.Set("sessionId", state1.head);

            // bytedata takes priority. If it is null or empty, the data string is UTF-8 encoded.
            // If both are empty, ContentLength is 0 and no body is written.
            byte[] postdata = state1.bytedata;
            if (postdata == null || postdata.Length == 0)
            {
                if (state1.data != null && state1.data.Length > 0)
                    postdata = Encoding.UTF8.GetBytes(state1.data);
                else
                    request.ContentLength = 0;
            }

            if (postdata != null)
            {
                request.ContentLength = postdata.Length;
                Stream stream = request.GetRequestStream();
                stream.Write(postdata, 0, postdata.Length);
                stream.Close();
            }

            using (WebResponse httpWebResponse = request.GetResponse())
            {
                state1.response = httpWebResponse;
                 using (Stream stream = httpWebResponse.GetResponseStream())
                 {
                    string result = string.Empty;

                    // A response header Accept-Encoding of "deflate" selects DeflateHelper
                    // decompression.
                    if (state1.response.Headers["Accept-Encoding"] == "deflate")
                    {
                        result = DeflateHelper.DeflateDecompress(stream);
                        stream.Close();
                        state1.response.Close();

                        // onFinish runs inside the try block, so an exception thrown by the
                        // callback is handled below as a network failure.
                        state1.onFinish(result, state1.sendUrl);
                    }
                    else
                    {
                        using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
                        {
                            result = sr.ReadToEnd();
                            stream.Close();
                            sr.Close();
                            state1.response.Close();
                            state1.onFinish(result, state1.sendUrl);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            if (request != null)
                request.Abort();

            if (state1.response != null)
                state1.response.Close();
            // Marks the network as timed out and queues sendUrl in TimeOutUrl, except for URLs
            // containing "chat!getMsg". onFinish is not called on failure.
            NetManager.NetTimeOut = true;
            if (!state1.sendUrl.url.Contains("chat!getMsg"))
            {
                NetManager.TimeOutUrl.Add(state1.sendUrl);
            }
            Trace.LogError(ex.Message +  "; URL:" + state1.sendUrl.url + ";InnerException:" + ex.InnerException);

        }
    }

    /// <summary>
    /// Overload for a Begin/EndGetResponse callback. It expects a RequestState as AsyncState with
    /// its request already set.
    /// </summary>
    private static void ReadCallBack(IAsyncResult asyncResult)
    {
        RequestState state = (RequestState)asyncResult.AsyncState;
        string res = string.Empty;

        try
        {
            WebRequest req = state.request;
            state.response = req.EndGetResponse(asyncResult);
            Stream stream = new MemoryStream();
            stream = state.response.GetResponseStream();
            if (state.response.Headers["Accept-Encoding"] == "deflate")
            {
                Debug.LogError("压缩文字");
                res = DeflateHelper.DeflateDecompress(stream);
                state.onFinish(res, state.sendUrl);
            }
            else
            {
                using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
                {
                    res = sr.ReadToEnd();
                    Debug.LogError("非压缩文字:" + res);
                    state.onFinish(res, state.sendUrl);
                }
            }
        }
        catch
        {
            // Any failure reaches the callback as an empty string.
            state.onFinish(string.Empty, state.sendUrl);
        }
    }
}
