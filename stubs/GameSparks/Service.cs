// Stand-in for the GameSparks back end: an in-process game server with accounts, sign-in and scores.
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api
{
    internal static class Service
    {
        internal class Player
        {
            public string DisplayName, Password;
            // Per event key, each attribute's best value.
            public readonly Dictionary<string, Dictionary<string, long>> Best = new Dictionary<string, Dictionary<string, long>>();
        }

        // Keyed "user:" + user name, "device", or "fb:" + Facebook user id.
        internal static readonly Dictionary<string, Player> Accounts = new Dictionary<string, Player>();
        // The player signed in last; scores are posted for them.
        internal static Player Current;

        internal static T Fail<T>(string key, string detail) where T : GSTypedResponse, new() =>
            new T { Errors = new GSData(new Dictionary<string, object> { [key] = detail }) };

        internal static AuthenticationResponse SignIn(Player player, AuthenticationResponse response)
        {
            Current = player;
            response.DisplayName = player.DisplayName;
            return response;
        }

        internal static LogEventResponse LogEvent(string key, Dictionary<string, long> attributes)
        {
            if (Current == null)
                return Fail<LogEventResponse>("authentication", "NOTAUTHORIZED");
            if (!Current.Best.TryGetValue(key, out var best))
                Current.Best[key] = best = new Dictionary<string, long>();
            foreach (var a in attributes)
                if (!best.TryGetValue(a.Key, out long old) || a.Value > old)
                    best[a.Key] = a.Value;
            return new LogEventResponse();
        }

        // Ranked by the event's first attribute, highest first.
        internal static LeaderboardDataResponse Leaderboard(string key, int count)
        {
            var rows = Accounts.Values.Where(p => p.Best.ContainsKey(key) && p.Best[key].Count > 0)
                .OrderByDescending(p => p.Best[key].Values.First()).Take(count)
                .Select((p, i) => new LeaderboardDataResponse._LeaderboardData(i + 1, p.DisplayName,
                    p.Best[key].ToDictionary(a => a.Key, a => (object)a.Value)));
            return new LeaderboardDataResponse { Data = rows.ToList() };
        }
    }
}
