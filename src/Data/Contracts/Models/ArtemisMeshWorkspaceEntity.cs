/*
 * Holds one mesh workspace's whole state: its geometry id, fidelity level, the two settings
 * objects and its meshing controls. Because the class implements IMeshView, the module manager can
 * serve this entity itself as the store's view.
 */
using Melmedex.Artemis.Contracts.Data.Settings;
using Melmedex.Artemis.Mesh.Data.Contracts.Views;
using Melmedex.Artemis.Simulation.Contracts.Data.Enums;
using Melmedex.Artemis.Simulation.Contracts.Data.Settings;
using System;
using System.Collections.Generic;

namespace Melmedex.Artemis.Data.Contracts.Models
{
    /// <summary>
    /// The root of a mesh workspace source; it is also the whole-workspace mesh view.
    /// </summary>
    public class ArtemisMeshWorkspaceEntity : IMeshView
    {
        public Guid Id { get; set; }

        public Guid GeometryId { get; set; }

        public SolutionFidelity Fidelity { get; set; }

        public AimGlobalFidelitySettingDto GlobalFidelity { get; set; }

        public GlobalModelingOptions ModelingOptions { get; set; }

        /// <summary>
        /// The list starts empty, so a newly created workspace has a collection to add controls to
        /// instead of null.
        /// </summary>
        public ICollection<ArtemisMeshControlEntity> MeshingControls { get; set; } = new List<ArtemisMeshControlEntity>();
    }
}
