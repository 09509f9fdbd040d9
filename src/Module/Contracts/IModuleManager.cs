/*
 * Contract for looking up a store's view by id, returning false when there is none.
 */
using System;

namespace Melmedex.Artemis.Module.Contracts
{
    public interface IModuleManager
    {
        bool TryGetView<TView>(Guid storeId, out TView view);
    }
}
