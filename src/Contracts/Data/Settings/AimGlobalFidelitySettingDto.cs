using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Melmedex.Artemis.Contracts.Data.Settings
{
    /// <summary>
    /// The fields belong to the simulation contracts; this service keeps them as the client sent them.
    /// </summary>
    public class AimGlobalFidelitySettingDto
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> ExtensionData { get; set; }
    }
}
