using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Melmedex.Artemis.Simulation.Contracts.Data.Settings
{
    /// <summary>
    /// The fields belong to the simulation contracts; this service keeps them as the client sent them.
    /// </summary>
    public class GlobalModelingOptions
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> ExtensionData { get; set; }
    }
}
