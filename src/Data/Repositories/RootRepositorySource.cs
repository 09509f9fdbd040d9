/*
 * Maps a root type and a Guid to the file {folder}/{type name}/{id}.db, and treats a store as
 * existing exactly when that file exists. GetSource creates only the folder. The file appears when
 * RepositorySource.Create calls EnsureCreatedAsync, so Initialized stays false until then. With
 * folder "data", a workspace store's path is data/ArtemisMeshWorkspaceEntity/{id}.db.
 */
using Melmedex.Artemis.Data.Contracts.Repositories;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Melmedex.Artemis.Data.Repositories
{
    /// <summary>
    /// Keeps each source in its own SQLite file, {folder}/{root type name}/{id}.db.
    /// </summary>
    public class RootRepositorySource : IRootRepositorySource
    {
        private readonly string _folder;

        public RootRepositorySource(string folder)
        {
            _folder = folder;
        }

        public bool Initialized<T>(Guid id) where T : class
        {
            return File.Exists(GetPath<T>(id));
        }

        public IRepositorySource<T> GetSource<T>(Guid id) where T : class
        {
            // SQLite needs the folder to exist before it can create the file in it, and
            // CreateDirectory does nothing if the folder is already there.
            Directory.CreateDirectory(GetFolder<T>());
            return new RepositorySource<T>(GetPath<T>(id));
        }

        public async Task DeleteSource<T>(IRepositorySource<T> source) where T : class
        {
            // The cast succeeds only for sources made by this class. The using disposes the
            // context once the file has been deleted.
            using var repositorySource = (RepositorySource<T>)source;
            // EnsureDeletedAsync removes the database file, so Initialized becomes false and the
            // id drops out of GetIds.
            await repositorySource.Context.Database.EnsureDeletedAsync();
        }

        public IEnumerable<Guid> GetIds<T>() where T : class
        {
            // The folder is missing until a source of this type has been opened, and then there
            // are no ids.
            if (!Directory.Exists(GetFolder<T>()))
            {
                return Enumerable.Empty<Guid>();
            }
            // The ids come from the file names. Every .db file here must be named by a Guid,
            // otherwise Guid.Parse throws once the caller reaches that file while iterating.
            return Directory.EnumerateFiles(GetFolder<T>(), "*.db").Select(file => Guid.Parse(Path.GetFileNameWithoutExtension(file)));
        }

        private string GetFolder<T>()
        {
            // Uses the type's simple Name without its namespace.
            return Path.Combine(_folder, typeof(T).Name);
        }

        private string GetPath<T>(Guid id)
        {
            return Path.Combine(GetFolder<T>(), $"{id}.db");
        }
    }
}
