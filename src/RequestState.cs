/*
 * Holds the data for one web call: payload as text or bytes, method, header text, request and
 * response objects, stream, URL, zip flag and finish callback.
 */
using System.Net;
using System.IO;
using UnityEngine;

public class RequestState
{
	public string data;
	public byte[] bytedata;
	public HttpMethod method;
	public string head;
	public WebRequest request;
	public WebResponse response;
	public Stream responseStream;
	public HttpHelper.OnFinish onFinish;
	public NetSenderUrl sendUrl;
	public bool iszip;

	public RequestState ()
	{
		request = null;
		responseStream = null;
	}
}
