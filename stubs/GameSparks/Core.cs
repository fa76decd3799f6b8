// Stand-in for the GameSparks SDK's core: availability, data objects and the component a scene places.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace GameSparks.Core
{
    public static class GS
    {
        public static event Action<bool> GameSparksAvailable;

        internal static void SetAvailable(bool available) => GameSparksAvailable?.Invoke(available);
    }

    public class GSData
    {
        readonly IDictionary<string, object> data;

        public GSData(IDictionary<string, object> data) { this.data = data; }

        public string GetString(string key) => data.TryGetValue(key, out object value) ? value as string : null;

        public string JSON => JsonSerializer.Serialize(data);
    }
}

// The SDK's component: the service is in-process, so it is available as soon as it starts.
public class GameSparksUnity : MonoBehaviour
{
    void Start() { GameSparks.Core.GS.SetAvailable(true); }
}
