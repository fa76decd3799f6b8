// Stand-in for the Facebook SDK: sign-in that issues tokens, and billing that never gets paid.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }

    public interface IPayResult : IResult { }

    class Result : ILoginResult, IPayResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public class AccessToken
    {
        // Every token issued here, so the GameSparks stand-in can check the ones it is given.
        internal static readonly Dictionary<string, AccessToken> Issued = new Dictionary<string, AccessToken>();

        public static AccessToken CurrentAccessToken { get; private set; }
        public string TokenString { get; private set; }
        public string UserId { get; private set; }

        internal static AccessToken Issue(string userId)
        {
            var token = new AccessToken { TokenString = "EAA" + Guid.NewGuid().ToString("N"), UserId = userId };
            Issued[token.TokenString] = token;
            return CurrentAccessToken = token;
        }
    }

    public static class FB
    {
        // The one Facebook user of this machine, from its name and the account's: the same at every start.
        static readonly string userId = (100000000 + BitConverter.ToUInt32(SHA256.HashData(
            Encoding.UTF8.GetBytes(Environment.UserName + "@" + Environment.MachineName))) % 900000000).ToString();

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        /// <summary>
        /// onHideUnity is ignored and the callback runs before Init returns, unlike the SDK, which
        /// initialises asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// Empty in this stub, unlike the SDK, where it logs an app activation event.
        /// </summary>
        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // Signs in at once with no dialog and never cancels or fails, unlike the SDK, where
            // the user can cancel and a result can carry an error; each call issues a new token
            // for the same user id.
            AccessToken token = AccessToken.Issue(userId);
            callback?.Invoke(new Result
            {
                AccessToken = token,
                RawResult = "{\"access_token\":\"" + token.TokenString + "\",\"user_id\":\"" + userId +
                    "\",\"permissions\":\"" + string.Join(",", permissions ?? new string[0]) + "\"}"
            });
        }

        public static class Canvas
        {
            // Billing: always answers unpaid.
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1,
                int? quantityMin = null, int? quantityMax = null, string requestId = null,
                string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
            {
                // Quantity limits, request id, price point and test currency are ignored in this
                // stub.
                callback?.Invoke(new Result
                {
                    Cancelled = true,
                    Error = "Payment not completed",
                    RawResult = "{\"product\":\"" + product + "\",\"action\":\"" + action + "\",\"quantity\":" +
                        quantity + ",\"status\":\"unpaid\",\"cancelled\":true}"
                });
            }
        }
    }
}
