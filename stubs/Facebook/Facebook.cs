// Stand-in for the Facebook SDK for Unity (Facebook.Unity, Facebook.MiniJSON): sign-in and graph requests, with no
// network. A session starts signed out at Init; signing in succeeds once the SDK is initialised; a graph request
// needs a signed-in user and is kept in FB.requests. Results reach the callbacks the game passes. JSON is read
// by System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult { }

    public interface IShareResult : IResult { }

    public enum HttpMethod { POST }

    public static class FB
    {
        static bool initialised;
        static int lastId;

        /// <summary>A graph request as the service received it: its path and its form's fields (strings, byte arrays).</summary>
        public class Request
        {
            public string path;
            public Dictionary<string, object> fields;
        }

        /// <summary>The graph requests of this session, oldest first.</summary>
        public static readonly List<Request> requests = new List<Request>();

        public static bool IsLoggedIn { get; private set; }

        public static void Init()
        {
            initialised = true;
            IsLoggedIn = false;
            requests.Clear();
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            IsLoggedIn = initialised;
            callback(new Result(initialised ? null : "FB.Init() has not been called", initialised ? "{\"access_token\":\"session\"}" : ""));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            if (!IsLoggedIn)
            {
                callback(new Result("An active access token must be used to query information about the current user.", ""));
                return;
            }
            requests.Add(new Request { path = query, fields = formData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(formData.fields) });
            callback(new Result(null, "{\"id\":\"" + ++lastId + "\"}"));
        }

        class Result : ILoginResult, IGraphResult, IShareResult
        {
            public Result(string error, string rawResult) { Error = error; RawResult = rawResult; }
            public string Error { get; private set; }
            public string RawResult { get; private set; }
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, whole numbers as long, others as double.</summary>
        public static object Deserialize(string json)
        {
            try
            {
                using (var document = JsonDocument.Parse(json)) return Read(document.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Read(JsonElement e)
        {
            long whole;
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Read).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out whole) ? (object)whole : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
