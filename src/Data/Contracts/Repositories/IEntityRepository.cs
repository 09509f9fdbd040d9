/*
 * Contract for finding, adding, saving and removing single entities of one type by their Guid key.
 */
using System;
using System.Threading.Tasks;

namespace Melmedex.Artemis.Data.Contracts.Repositories
{
    public interface IEntityRepository<T> where T : class
    {
        bool TryGetOne(Guid id, out T entity);

        Task Create(T entity);

        Task Update(T entity);

        Task Delete(T entity);
    }
}
