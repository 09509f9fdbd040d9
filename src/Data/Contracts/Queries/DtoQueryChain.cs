/*
 * Defines a query-shaping delegate and include steps that can be chained into it, so a loaded
 * workspace carries its settings rows. EF Core leaves navigations that are not included null.
 */
using Melmedex.Artemis.Data.Contracts.Models;
using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace Melmedex.Artemis.Data.Contracts.Queries
{
    /// <summary>
    /// Takes the root query and returns it with extra steps, such as includes, before the caller
    /// runs it.
    /// </summary>
    public delegate IQueryable<T> DtoQueryChain<T>(IQueryable<T> query);

    public static class ArtemisMeshWorkspaceQueries
    {
        public static IQueryable<ArtemisMeshWorkspaceEntity> IncludeGlobalFidelity(this IQueryable<ArtemisMeshWorkspaceEntity> query)
        {
            return query.Include(workspace => workspace.GlobalFidelity);
        }

        public static IQueryable<ArtemisMeshWorkspaceEntity> IncludeModelingOptions(this IQueryable<ArtemisMeshWorkspaceEntity> query)
        {
            return query.Include(workspace => workspace.ModelingOptions);
        }
    }
}
