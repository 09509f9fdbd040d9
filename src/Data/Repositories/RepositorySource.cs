/*
 * Wraps one ArtemisDbContext over one file and keeps it open until Dispose. GetRoot reads the
 * single root row. Entity repositories handed out here share that context, so changes made through
 * any of them are saved together and the same entity instances are returned.
 */
using Melmedex.Artemis.Data.Contracts.Queries;
using Melmedex.Artemis.Data.Contracts.Repositories;
using System.Linq;
using System.Threading.Tasks;

namespace Melmedex.Artemis.Data.Repositories
{
    public class RepositorySource<T> : IRepositorySource<T> where T : class
    {
        public RepositorySource(string path)
        {
            Context = new ArtemisDbContext(path);
        }

        internal ArtemisDbContext Context { get; }

        public T GetRoot(DtoQueryChain<T> query = null)
        {
            IQueryable<T> roots = Context.Set<T>();
            // Single throws if the table holds no row or more than one, so each file must hold
            // exactly one root.
            return (query == null ? roots : query(roots)).Single();
        }

        public async Task Create(T root)
        {
            // This creates the file and every table before the first insert. On a database that
            // already exists it changes nothing.
            await Context.Database.EnsureCreatedAsync();
            Context.Add(root);
            await Context.SaveChangesAsync();
        }

        public Task Update(T root)
        {
            // Persists changes to entities this context loaded, such as a root fetched through
            // GetRoot.
            return Context.SaveChangesAsync();
        }

        public IEntityRepository<TEntity> GetEntityRepository<TEntity>() where TEntity : class
        {
            // The new repository shares this context, so its Find returns instances already loaded
            // through GetRoot without another query.
            return new EntityRepository<TEntity>(Context);
        }

        public void Dispose()
        {
            Context.Dispose();
        }
    }
}
