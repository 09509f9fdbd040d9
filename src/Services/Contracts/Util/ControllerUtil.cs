/*
 * Resolves a workspace and one of its controls for the control endpoints. On failure it returns an
 * error text that callers can send as the response.
 */
using Melmedex.Artemis.Data.Contracts.Models;
using Melmedex.Artemis.Data.Contracts.Repositories;
using Melmedex.Artemis.Data.Contracts.Util;
using Melmedex.Artemis.Mesh.Data.Contracts;
using System;
using System.Linq;

namespace Melmedex.Artemis.Services.Contracts.Util
{
    public static class ControllerUtil
    {
        public static bool TryGetMeshControlInWorkspace(
            IRootRepositorySource repositories,
            Guid workspaceId,
            Guid objectId,
            out string error,
            out (IRepositorySource<ArtemisMeshWorkspaceEntity> WorkspaceRepository, ArtemisMeshWorkspaceEntity MeshWorkspace, ArtemisMeshControlEntity MeshControl) targets)
        {
            // The out value is set before any exit, so callers get default on failure.
            targets = default;
            if (!repositories.TryGetSource<ArtemisMeshWorkspaceEntity>(workspaceId, out var source))
            {
                error = "Mesh Workspace does not exist";
                return false;
            }
            // Controls are included so membership can be checked against this workspace's own
            // list.
            var meshWorkspace = source.GetRoot(query => query.IncludeControls());
            // The control must be listed in this workspace and also be found by key.
            // Short-circuiting means the repository is not queried for an id the workspace does
            // not list. Because the contexts are shared, Find returns the instance the include
            // already loaded.
            if (!meshWorkspace.MeshingControls.Any(control => control.Id == objectId)
                || !source.GetMeshControlRepo().TryGetOne(objectId, out var meshControl))
            {
                error = "Object does not exist";
                return false;
            }
            error = null;
            // On success the open source is handed to the caller inside targets, and the caller
            // must dispose it.
            targets = (source, meshWorkspace, meshControl);
            return true;
        }
    }
}
