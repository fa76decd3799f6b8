// Stand-in for the GameSparks SDK's requests and responses; they are answered at once by the in-process service.
using System;
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    public abstract class GSMessage { }
}

namespace GameSparks.Api.Responses
{
    public class GSTypedResponse
    {
        public GSData Errors { get; internal set; }
        public bool HasErrors => Errors != null;
    }

    public class AuthenticationResponse : GSTypedResponse
    {
        public string DisplayName { get; internal set; }
    }

    public class RegistrationResponse : AuthenticationResponse { }

    public class LogEventResponse : GSTypedResponse { }

    public class LeaderboardDataResponse : GSTypedResponse
    {
        public class _LeaderboardData
        {
            public long? Rank { get; }
            public string UserName { get; }
            public IDictionary<string, object> JSONData { get; }

            internal _LeaderboardData(long rank, string userName, IDictionary<string, object> jsonData)
            {
                Rank = rank;
                UserName = userName;
                JSONData = jsonData;
            }
        }

        public IEnumerable<_LeaderboardData> Data { get; internal set; }
    }
}

namespace GameSparks.Api.Requests
{
    using GameSparks.Api.Responses;
    using static GameSparks.Api.Service;

    public class AuthenticationRequest
    {
        string userName, password;

        public AuthenticationRequest SetUserName(string userName) { this.userName = userName; return this; }
        public AuthenticationRequest SetPassword(string password) { this.password = password; return this; }

        /// <summary>
        /// The callback runs before Send returns, unlike the SDK, which sends the request over the
        /// network and calls back later.
        /// </summary>
        public void Send(Action<AuthenticationResponse> callback)
        {
            AuthenticationResponse response;
            if (!Accounts.TryGetValue("user:" + userName, out Player player))
                response = Fail<AuthenticationResponse>("DETAILS", "UNRECOGNISED");
            else if (player.Password != password)
                response = Fail<AuthenticationResponse>("DETAILS", "WRONG_PASSWORD");
            else
                response = SignIn(player, new AuthenticationResponse());
            callback?.Invoke(response);
        }
    }

    public class RegistrationRequest
    {
        string displayName, userName, password;

        public RegistrationRequest SetDisplayName(string displayName) { this.displayName = displayName; return this; }
        public RegistrationRequest SetUserName(string userName) { this.userName = userName; return this; }
        public RegistrationRequest SetPassword(string password) { this.password = password; return this; }

        public void Send(Action<RegistrationResponse> callback)
        {
            if (Accounts.ContainsKey("user:" + userName))
            {
                callback?.Invoke(Fail<RegistrationResponse>("USERNAME", "TAKEN"));
                return;
            }
            var player = new Player { DisplayName = displayName, Password = password };
            Accounts["user:" + userName] = player;
            callback?.Invoke((RegistrationResponse)SignIn(player, new RegistrationResponse()));
        }
    }

    public class DeviceAuthenticationRequest
    {
        string displayName;

        public DeviceAuthenticationRequest SetDisplayName(string displayName) { this.displayName = displayName; return this; }

        // This machine is one device, so one player, shown under the name given last.
        public void Send(Action<AuthenticationResponse> callback)
        {
            if (!Accounts.TryGetValue("device", out Player player))
                Accounts["device"] = player = new Player();
            player.DisplayName = displayName;
            callback?.Invoke(SignIn(player, new AuthenticationResponse()));
        }
    }

    public class FacebookConnectRequest
    {
        string accessToken;

        public FacebookConnectRequest SetAccessToken(string accessToken) { this.accessToken = accessToken; return this; }
        // The service keeps a Facebook player of its own, so these two change nothing.
        public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool doNotLink) { return this; }
        public FacebookConnectRequest SetSwitchIfPossible(bool switchIfPossible) { return this; }

        public void Send(Action<AuthenticationResponse> callback)
        {
            if (accessToken == null || !Facebook.Unity.AccessToken.Issued.TryGetValue(accessToken, out var token))
            {
                callback?.Invoke(Fail<AuthenticationResponse>("accessToken", "NOTAUTHENTICATED"));
                return;
            }
            if (!Accounts.TryGetValue("fb:" + token.UserId, out Player player))
                Accounts["fb:" + token.UserId] = player = new Player { DisplayName = "Facebook user " + token.UserId };
            callback?.Invoke(SignIn(player, new AuthenticationResponse()));
        }
    }

    public class LogEventRequest
    {
        string eventKey;
        readonly Dictionary<string, long> attributes = new Dictionary<string, long>();

        public LogEventRequest SetEventKey(string eventKey) { this.eventKey = eventKey; return this; }
        public LogEventRequest SetEventAttribute(string key, long value) { attributes[key] = value; return this; }

        /// <summary>
        /// Any event key is accepted, and each attribute keeps only the player's highest value; on
        /// the real service the event key must be set up on the server, which decides what the
        /// event does.
        /// </summary>
        public void Send(Action<LogEventResponse> callback) => callback?.Invoke(LogEvent(eventKey, attributes));
    }

    public class LeaderboardDataRequest
    {
        string shortCode;
        int entryCount;

        public LeaderboardDataRequest SetLeaderboardShortCode(string shortCode) { this.shortCode = shortCode; return this; }
        public LeaderboardDataRequest SetEntryCount(long entryCount) { this.entryCount = (int)entryCount; return this; }

        public void Send(Action<LeaderboardDataResponse> callback) => callback?.Invoke(Leaderboard(shortCode, entryCount));
    }
}
