using Melmedex.Artemis.Module.Contracts;
using Microsoft.AspNetCore.Mvc;
using System;

namespace Melmedex.Artemis.Services.Contracts.Controllers
{
    /// <summary>
    /// Serves the view of a whole store, as the module manager hands it out.
    /// </summary>
    public abstract class StoreControllerBase<TView> : ControllerBase
    {
        protected readonly IModuleManager ModuleManager;

        protected StoreControllerBase(IModuleManager moduleManager)
        {
            ModuleManager = moduleManager;
        }

        [HttpGet("{storeId}")]
        public ActionResult<TView> Get(Guid storeId)
        {
            if (!ModuleManager.TryGetView<TView>(storeId, out var view))
            {
                return BadRequest("Store does not exist");
            }
            return Ok(view);
        }
    }
}
