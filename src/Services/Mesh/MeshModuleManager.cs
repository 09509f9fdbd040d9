/*
 * Serves a mesh workspace as its store's view. It opens the workspace file only if it exists,
 * loads the whole graph, and closes the file before returning. The returned entity stays readable
 * after disposal because everything it needs was loaded beforehand.
 */
using Melmedex.Artemis.Data.Contracts.Models;
using Melmedex.Artemis.Data.Contracts.Queries;
using Melmedex.Artemis.Data.Contracts.Repositories;
using Melmedex.Artemis.Data.Contracts.Util;
using Melmedex.Artemis.Mesh.Data.Contracts;
using Melmedex.Artemis.Module.Contracts;
using System;

namespace Melmedex.Artemis.Services.Mesh
{
    /// <summary>
    /// The mesh module's stores are the mesh workspaces; a store's view is its whole workspace.
    /// </summary>
    public class MeshModuleManager : IModuleManager
    {
        private readonly IRootRepositorySource _repositories;

        public MeshModuleManager(IRootRepositorySource repositories)
        {
            _repositories = repositories;
        }

        public bool TryGetView<TView>(Guid storeId, out TView view)
        {
            view = default;
            // An id with no database file counts as a missing store.
            if (!_repositories.TryGetSource<ArtemisMeshWorkspaceEntity>(storeId, out var source))
            {
                return false;
            }
            // The source is disposed on every exit from the block, which closes its file.
            using (source)
            {
                // Global fidelity, modeling options, controls and their definitions are all
                // loaded, so the view serializes in full.
                var workspace = source.GetRoot(query => query.IncludeGlobalFidelity().IncludeModelingOptions().IncludeControls());
                // TView must be a type the workspace is, such as IMeshView or the entity type
                // itself. Any other type gives false, just like a missing store.
                if (workspace is TView meshView)
                {
                    view = meshView;
                    return true;
                }
            }
            return false;
        }
    }
}
