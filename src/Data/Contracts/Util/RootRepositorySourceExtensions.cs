/*
 * Opens a source only when it already exists, and reports through the return value whether one was
 * found.
 */
using Melmedex.Artemis.Data.Contracts.Repositories;
using System;

namespace Melmedex.Artemis.Data.Contracts.Util
{
    public static class RootRepositorySourceExtensions
    {
        public static bool TryGetSource<T>(this IRootRepositorySource repositories, Guid id, out IRepositorySource<T> source) where T : class
        {
            // Checking Initialized first keeps an unknown id from being opened, and such an id
            // yields a null source and false.
            source = repositories.Initialized<T>(id) ? repositories.GetSource<T>(id) : null;
            return source != null;
        }
    }
}
