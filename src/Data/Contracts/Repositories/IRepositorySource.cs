/*
 * Contract for one stored root object: load it through an optional query chain, create it, save
 * its changes, and dispose the store.
 */
using Melmedex.Artemis.Data.Contracts.Queries;
using System;
using System.Threading.Tasks;

namespace Melmedex.Artemis.Data.Contracts.Repositories
{
    public interface IRepositorySource<T> : IDisposable where T : class
    {
        T GetRoot(DtoQueryChain<T> query = null);

        Task Create(T root);

        Task Update(T root);
    }
}
