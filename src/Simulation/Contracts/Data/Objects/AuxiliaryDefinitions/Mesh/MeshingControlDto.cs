using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Melmedex.Artemis.Simulation.Contracts.Data.Objects.AuxiliaryDefinitions.Mesh
{
    /// <summary>
    /// The fields beside ObjectId belong to the simulation contracts; this service keeps them as the client sent them.
    /// </summary>
    public class MeshingControlDto
    {
        public Guid ObjectId { get; set; }

        [JsonExtensionData]
        public Dictionary<string, JsonElement> ExtensionData { get; set; }
    }
}
