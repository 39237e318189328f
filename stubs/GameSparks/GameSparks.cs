// Stand-in for the GameSparks backend client (a leaderboard server; not rebuilt). A plain in-process
// store does the leaderboard work: it keeps each player's lowest time per level, in memory, for this process.
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Responses;

namespace GameSparks
{
    public static class GameSparksStandIn
    {
        internal const string ShortCodePrefix = "timeLeaderboard.level.";

        // The player named by the last DeviceAuthenticationRequest, or null before any.
        internal static string currentPlayer;

        // Per level ("level1"...), the players in the order they first posted, with their lowest time.
        internal static readonly Dictionary<string, List<KeyValuePair<string, long>>> times =
            new Dictionary<string, List<KeyValuePair<string, long>>>();

        // Forgets the current player and every posted time (for the engine's test reset).
        public static void Reset()
        {
            currentPlayer = null;
            times.Clear();
        }

        internal static bool Post(string level, long time)
        {
            if (currentPlayer == null || string.IsNullOrEmpty(level))
            {
                return false;
            }
            List<KeyValuePair<string, long>> list;
            if (!times.TryGetValue(level, out list))
            {
                list = new List<KeyValuePair<string, long>>();
                times[level] = list;
            }
            int index = list.FindIndex(e => e.Key == currentPlayer);
            if (index < 0)
            {
                list.Add(new KeyValuePair<string, long>(currentPlayer, time));
            }
            else if (time < list[index].Value)
            {
                list[index] = new KeyValuePair<string, long>(currentPlayer, time);
            }
            return true;
        }

        // The level named by a short code "timeLeaderboard.level.levelN", or null for another form.
        internal static string LevelOf(string shortCode)
        {
            if (shortCode == null || !shortCode.StartsWith(ShortCodePrefix, StringComparison.Ordinal))
            {
                return null;
            }
            string level = shortCode.Substring(ShortCodePrefix.Length);
            if (level.Length <= 5 || !level.StartsWith("level", StringComparison.Ordinal)
                || !level.Substring(5).All(char.IsDigit))
            {
                return null;
            }
            return level;
        }

        // The level's entries fastest first (ties keep posting order), at most count of them.
        internal static List<LeaderboardDataResponse._LeaderboardData> Entries(string level, long count)
        {
            List<LeaderboardDataResponse._LeaderboardData> result = new List<LeaderboardDataResponse._LeaderboardData>();
            List<KeyValuePair<string, long>> list;
            if (!times.TryGetValue(level, out list))
            {
                return result;
            }
            long rank = 1;
            foreach (KeyValuePair<string, long> e in list.OrderBy(e => e.Value))
            {
                if (rank > count)
                {
                    break;
                }
                result.Add(new LeaderboardDataResponse._LeaderboardData(rank, e.Key, e.Value));
                rank++;
            }
            return result;
        }
    }
}

namespace GameSparks.Core
{
    /// <summary>Only gives the namespace that the leaderboard screens import.</summary>
    internal static class Namespace
    {
    }
}

namespace GameSparks.Platforms
{
    public interface IGameSparksTimer
    {
    }

    public interface IGameSparksWebSocket
    {
    }
}

namespace GameSparks.Api.Responses
{
    public class DeviceAuthenticationResponse
    {
        public bool HasErrors { get; internal set; }
    }

    public class LogEventResponse
    {
        public bool HasErrors { get; internal set; }
    }

    public class LeaderboardDataResponse
    {
        public bool HasErrors { get; internal set; }

        // Empty when HasErrors.
        public IEnumerable<_LeaderboardData> Data { get; internal set; }

        public class _LeaderboardData
        {
            private readonly long time;

            internal _LeaderboardData(long rank, string userName, long time)
            {
                Rank = rank;
                UserName = userName;
                this.time = time;
            }

            public long? Rank { get; private set; }
            public string UserName { get; private set; }

            // The entry's value of that name: "time" is the player's lowest time in milliseconds.
            public long? GetNumberValue(string name)
            {
                if (name == "time")
                {
                    return time;
                }
                return null;
            }
        }
    }
}

namespace GameSparks.Api.Requests
{
    public class DeviceAuthenticationRequest
    {
        private string displayName;

        public DeviceAuthenticationRequest SetDisplayName(string displayName)
        {
            this.displayName = displayName;
            return this;
        }

        // Makes the display name the current player; the callback runs at once.
        public void Send(Action<DeviceAuthenticationResponse> callback)
        {
            DeviceAuthenticationResponse response = new DeviceAuthenticationResponse();
            if (string.IsNullOrEmpty(displayName))
            {
                response.HasErrors = true;
            }
            else
            {
                GameSparksStandIn.currentPlayer = displayName;
            }
            if (callback != null)
            {
                callback(response);
            }
        }
    }

    public class LogEventRequest_postTime
    {
        private long time;
        private string level;

        public LogEventRequest_postTime Set_time(long time)
        {
            this.time = time;
            return this;
        }

        public LogEventRequest_postTime Set_level(string level)
        {
            this.level = level;
            return this;
        }

        // Records the current player's time on the level; HasErrors when nobody has authenticated.
        public void Send(Action<LogEventResponse> callback)
        {
            LogEventResponse response = new LogEventResponse();
            response.HasErrors = !GameSparksStandIn.Post(level, time);
            if (callback != null)
            {
                callback(response);
            }
        }
    }

    public class LeaderboardDataRequest
    {
        private string shortCode;
        private long entryCount;

        public LeaderboardDataRequest SetLeaderboardShortCode(string shortCode)
        {
            this.shortCode = shortCode;
            return this;
        }

        public LeaderboardDataRequest SetEntryCount(long entryCount)
        {
            this.entryCount = entryCount;
            return this;
        }

        // Answers with the level's entries fastest first; a short code of another form HasErrors.
        public void Send(Action<LeaderboardDataResponse> callback)
        {
            LeaderboardDataResponse response = new LeaderboardDataResponse();
            string level = GameSparksStandIn.LevelOf(shortCode);
            if (level == null)
            {
                response.HasErrors = true;
                response.Data = new List<LeaderboardDataResponse._LeaderboardData>();
            }
            else
            {
                response.Data = GameSparksStandIn.Entries(level, entryCount);
            }
            if (callback != null)
            {
                callback(response);
            }
        }
    }
}
