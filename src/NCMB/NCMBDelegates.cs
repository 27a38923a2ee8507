/*
 * Callback signatures for asynchronous operations, each taking an exception argument for errors,
 * plus an internal HTTP callback with status and response text, and the request verbs.
 */
using System.Collections.Generic;

namespace NCMB
{
    internal delegate void HttpClientCallback(int statusCode, string responseData, NCMBException e);
    public delegate void NCMBCallback(NCMBException error);
    public delegate void NCMBCountCallback(int count, NCMBException error);
    public delegate void NCMBGetCallback<T>(T obj, NCMBException error);
    public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);
}

namespace NCMB.Internal
{
    internal enum ConnectType
    {
        GET,
        POST,
        PUT,
        DELETE,
    }
}
