/*
 * Adds the include steps for controls and a typed repository for control rows to a workspace's
 * source.
 */
using Melmedex.Artemis.Data.Contracts.Models;
using Melmedex.Artemis.Data.Contracts.Repositories;
using Melmedex.Artemis.Data.Repositories;
using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace Melmedex.Artemis.Mesh.Data.Contracts
{
    public static class MeshDataExtensions
    {
        public static IQueryable<ArtemisMeshWorkspaceEntity> IncludeControls(this IQueryable<ArtemisMeshWorkspaceEntity> query)
        {
            // ThenInclude also loads each control's Definition. Without it, the controls would
            // come back with a null definition.
            return query.Include(workspace => workspace.MeshingControls).ThenInclude(control => control.Definition);
        }

        public static IEntityRepository<ArtemisMeshControlEntity> GetMeshControlRepo(this IRepositorySource<ArtemisMeshWorkspaceEntity> source)
        {
            // The cast works only for a RepositorySource. The repository shares that source's
            // context, so the controls it finds are the same tracked instances the workspace
            // holds.
            return ((RepositorySource<ArtemisMeshWorkspaceEntity>)source).GetEntityRepository<ArtemisMeshControlEntity>();
        }
    }
}
