/*
 * Puts a store controller over IMeshView at the "mesh" route, with all endpoints and behavior
 * coming from StoreControllerBase and the module manager passed to it.
 */
using Melmedex.Artemis.Mesh.Data.Contracts;
using Melmedex.Artemis.Mesh.Data.Contracts.Views;
using Melmedex.Artemis.Services.Contracts.Controllers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Melmedex.Artemis.Services.Mesh.Controllers
{
    [ApiController, ApiConventionType(typeof(DefaultApiConventions)), Route("mesh")]
    public class MeshController : StoreControllerBase<IMeshView>
    {
        public MeshController(Module.Contracts.IModuleManager moduleManager) : base(moduleManager)
        { }
    }
}
