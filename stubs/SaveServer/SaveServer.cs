// Stands in for the game's save server. It runs on this machine, with no network: each save is a
// player's JSON text kept under its id in SaveServer.json in the user's local data folder, the same
// whatever folder the game runs in. Only a local address ("localhost") is served; any other address
// answers as an unreachable server (null).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace SaveServer
{
    public static class SaveServerClient
    {
        public static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SaveServer.json"); }
        }

        // True when the save was stored.
        public static bool Put(string address, string playerId, string json)
        {
            if (!IsLocal(address)) return false;
            var saves = Read();
            saves[playerId] = json;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(saves));
            return true;
        }

        // The stored JSON, or null when there is none or the server cannot be reached.
        public static string Get(string address, string playerId)
        {
            if (!IsLocal(address)) return null;
            string json;
            return Read().TryGetValue(playerId, out json) ? json : null;
        }

        static bool IsLocal(string address)
        {
            if (string.IsNullOrEmpty(address)) return false;
            var uri = address.Contains("://") ? new Uri(address) : new Uri("http://" + address);
            return uri.IsLoopback;
        }

        static Dictionary<string, string> Read()
        {
            if (!File.Exists(FilePath)) return new Dictionary<string, string>();
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                   ?? new Dictionary<string, string>();
        }
    }
}
