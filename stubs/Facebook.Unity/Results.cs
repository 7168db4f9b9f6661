// Stand-in for the Facebook SDK's result interfaces (IResult, ILoginResult, IGraphResult, IAppRequestResult, IShareResult).
using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// The SDK's IResult also has RawResult, which this stub leaves out.
    /// </summary>
    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    internal sealed class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
    {
        public string Error { get; set; }

        public bool Cancelled { get; set; }

        public IDictionary<string, object> ResultDictionary { get; set; }

        public AccessToken AccessToken { get; set; }
    }
}
