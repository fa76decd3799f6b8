// Stand-in for the GameSparks back end: an in-process game server with accounts, sign-in and scores,
// kept in one JSON file so that they outlive the program.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api
{
    public static class Service
    {
        internal class Player
        {
            public string DisplayName { get; set; }
            public string Password { get; set; }
            // Per event key, each attribute's best value.
            public Dictionary<string, Dictionary<string, long>> Best { get; set; } = new Dictionary<string, Dictionary<string, long>>();
        }

        static Dictionary<string, Player> accounts;
        // By default beside the PlayerPrefs file.
        static string filePath = Path.Combine(Path.GetDirectoryName(UnityEngine.PlayerPrefs.FilePath), "gamesparks-players.json");

        // Setting it starts the service afresh on that file, as a new start of the program would.
        public static string FilePath
        {
            get => filePath;
            set { filePath = value; accounts = null; Current = null; }
        }

        // Keyed "user:" + user name, "device", or "fb:" + Facebook user id; read at first use.
        internal static Dictionary<string, Player> Accounts => accounts ??= File.Exists(filePath)
            ? JsonSerializer.Deserialize<Dictionary<string, Player>>(File.ReadAllText(filePath))
            : new Dictionary<string, Player>();

        // The player signed in last; scores are posted for them.
        internal static Player Current;

        // Written after each change.
        internal static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllText(filePath, JsonSerializer.Serialize(Accounts));
        }

        internal static T Fail<T>(string key, string detail) where T : GSTypedResponse, new() =>
            new T { Errors = new GSData(new Dictionary<string, object> { [key] = detail }) };

        // Every sign-in saves, so a new account or a new display name is kept.
        internal static AuthenticationResponse SignIn(Player player, AuthenticationResponse response)
        {
            Save();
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
            Save();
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
