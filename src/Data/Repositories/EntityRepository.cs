/*
 * Works on the DbContext it is given, normally the one owned by a RepositorySource. Each write is
 * saved at once, so anything else pending in that context is saved with it.
 */
using Melmedex.Artemis.Data.Contracts.Repositories;
using Microsoft.EntityFrameworkCore;
using System;
using System.Threading.Tasks;

namespace Melmedex.Artemis.Data.Repositories
{
    public class EntityRepository<T> : IEntityRepository<T> where T : class
    {
        private readonly DbContext _context;

        public EntityRepository(DbContext context)
        {
            _context = context;
        }

        public bool TryGetOne(Guid id, out T entity)
        {
            // Find first looks among entities this context already tracks and queries the file
            // only if none matches. It gives null when no row has this key.
            entity = _context.Set<T>().Find(id);
            return entity != null;
        }

        public Task Create(T entity)
        {
            _context.Add(entity);
            return _context.SaveChangesAsync();
        }

        public Task Update(T entity)
        {
            // Saves whatever the context tracks, so a change counts only if the entity was loaded
            // or added through this same context.
            return _context.SaveChangesAsync();
        }

        public Task Delete(T entity)
        {
            // Marks the row for deletion and writes it in the same step.
            _context.Remove(entity);
            return _context.SaveChangesAsync();
        }
    }
}
