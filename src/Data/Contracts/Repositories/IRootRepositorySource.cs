/*
 * Contract over many stores per root type, each keyed by a Guid: test whether one exists, open it,
 * delete it, or list every id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melmedex.Artemis.Data.Contracts.Repositories
{
    public interface IRootRepositorySource
    {
        bool Initialized<T>(Guid id) where T : class;

        IRepositorySource<T> GetSource<T>(Guid id) where T : class;

        Task DeleteSource<T>(IRepositorySource<T> source) where T : class;

        IEnumerable<Guid> GetIds<T>() where T : class;
    }
}
