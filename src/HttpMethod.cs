/// <summary>
/// HTTP request method; its name is the request's Method.
/// </summary>
public enum HttpMethod
{
    GET,
    POST
}
