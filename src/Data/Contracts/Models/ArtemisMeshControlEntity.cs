/*
 * Links a control id to its meshing definition and can test whether that definition is of one
 * exact runtime type.
 */
using Melmedex.Artemis.Simulation.Contracts.Data.Objects.AuxiliaryDefinitions.Mesh;
using System;

namespace Melmedex.Artemis.Data.Contracts.Models
{
    public class ArtemisMeshControlEntity
    {
        public Guid Id { get; set; }

        public MeshingControlDto Definition { get; set; }

        public bool IsDtoType(Type type)
        {
            // The match is exact, so a derived type gives false, and a null Definition gives false
            // for any non-null type.
            return Definition?.GetType() == type;
        }
    }
}
