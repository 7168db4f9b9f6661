// Stand-in for the Facebook SDK's Facebook.Unity.HttpMethod: the verb of a Graph call.
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}
