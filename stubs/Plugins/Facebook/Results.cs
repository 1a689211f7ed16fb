// Stand-in for the Facebook SDK result types (Facebook.Unity): one plain result that is either cancelled or carries an error.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    class FacebookResult : IGraphResult, ILoginResult, IAppInviteResult, IAppRequestResult
    {
        FacebookResult(string error, bool cancelled)
        {
            Error = error;
            Cancelled = cancelled;
            ResultDictionary = new Dictionary<string, object>();
            RawResult = string.Empty;
        }

        public static FacebookResult Cancel()
        {
            return new FacebookResult(null, true);
        }

        public static FacebookResult Fail(string error)
        {
            return new FacebookResult(error, false);
        }

        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        public bool Cancelled { get; private set; }
        /// <summary>
        /// Always null here, even for an image query; in the SDK, a Graph result for an image
        /// carries the downloaded texture.
        /// </summary>
        public Texture2D Texture { get { return null; } }

        public override string ToString()
        {
            return "Cancelled: " + Cancelled + ", Error: " + Error;
        }
    }
}
