/*
 * Exposes an HTTP API rooted at meshworkspace that creates, lists, deletes and edits mesh
 * workspace records, each held in its own repository source keyed by the workspace Guid. A
 * workspace must be created before its settings can be used: every sub-resource PUT and GET looks
 * up the source with TryGetSource and answers 400 if it is absent, while delete answers 404. Each
 * edit loads the root entity, overwrites one property, saves it with Update and replies with the
 * workspace URI built by GetControllerUri. Settings held as related data are read and written
 * through GetRoot with an include query.
 */
using Melmedex.Artemis.Contracts.Data.Settings;
using Melmedex.Artemis.Data.Contracts.Models;
using Melmedex.Artemis.Data.Contracts.Queries;
using Melmedex.Artemis.Data.Contracts.Repositories;
using Melmedex.Artemis.Data.Contracts.Util;
using Melmedex.Artemis.Simulation.Contracts.Data.Enums;
using Melmedex.Artemis.Simulation.Contracts.Data.Settings;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Melmedex.Artemis.Service.Mesh.Controllers.Workspace
{
    /// <summary>
    /// ApiController binds simple parameters that are not in a route template from the query
    /// string, and complex ones from the body. That covers workspaceId on POST and DELETE, and
    /// geometryId and fidelity on the PUTs.
    /// </summary>
    [ApiController]
    [ApiConventionType(typeof(DefaultApiConventions))]
    [Route("meshworkspace")]
    public class MeshWorkspacesController : ControllerBase, IDisposable
    {
        /// <summary>
        /// Each workspace id is reached as a separate source through this; the controller keeps no
        /// workspace state between requests.
        /// </summary>
        private readonly IRootRepositorySource _repositories;
        private readonly ILogger<MeshWorkspacesController> _logger;

        public MeshWorkspacesController(IRootRepositorySource repositories, ILogger<MeshWorkspacesController> logger)
        {
            _repositories = repositories;
            _logger = logger;
        }

        [HttpPost]
        public async Task<ActionResult<Uri>> PostAsync(Guid workspaceId)
        {
            // Initialized is checked before GetSource so an existing workspace is not created a
            // second time; a duplicate id gets 400 and nothing is written.
            if (_repositories.Initialized<ArtemisMeshWorkspaceEntity>(workspaceId))
            {
                return BadRequest("Mesh Workspace already exists");
            }
            // The using declaration disposes the new source when the method returns, after Create
            // has been awaited.
            using var meshWorkspaceRepo = _repositories.GetSource<ArtemisMeshWorkspaceEntity>(workspaceId);
            var meshWorkspace = new ArtemisMeshWorkspaceEntity
            {
                Id = workspaceId
            };
            await meshWorkspaceRepo.Create(meshWorkspace);

            return Created(new Uri($"{GetControllerUri()}/{workspaceId}"), workspaceId);
        }

        [HttpPut("{workspaceId}/geometry")]
        public async Task<ActionResult<Uri>> PutGeometryAsync(Guid workspaceId, Guid geometryId)
        {
            // The root entity is only read once the source is known to exist; a missing workspace
            // gets 400.
            if (!_repositories.TryGetSource<ArtemisMeshWorkspaceEntity>(workspaceId, out var meshWorkspaceRepo))
            {
                return BadRequest("Mesh Workspace does not exist");
            }
            var meshWorkspace = meshWorkspaceRepo.GetRoot();
            // Only GeometryId changes, and the id is stored as given without any check against a
            // geometry.
            meshWorkspace.GeometryId = geometryId;
            await meshWorkspaceRepo.Update(meshWorkspace);
            return Ok(new Uri($"{GetControllerUri()}/{workspaceId}"));
        }

        [HttpGet("{workspaceId}/geometry")]
        public async Task<ActionResult<Guid>> GetGeometryAsync(Guid workspaceId)
        {
            if (!_repositories.TryGetSource<ArtemisMeshWorkspaceEntity>(workspaceId, out var meshWorkspaceRepo))
            {
                return BadRequest("Mesh Workspace does not exist");
            }
            var meshWorkspace = meshWorkspaceRepo.GetRoot();
            return Ok(meshWorkspace.GeometryId);
        }

        [HttpPut("{workspaceId}/fidelity")]
        public async Task<ActionResult<Uri>> PutFidelityAsync(Guid workspaceId, SolutionFidelity fidelity)
        {
            if (!_repositories.TryGetSource<ArtemisMeshWorkspaceEntity>(workspaceId, out var meshWorkspaceRepo))
            {
                return BadRequest("Mesh Workspace does not exist");
            }
            var meshWorkspace = meshWorkspaceRepo.GetRoot();
            meshWorkspace.Fidelity = fidelity;
            await meshWorkspaceRepo.Update(meshWorkspace);
            return Ok(new Uri($"{GetControllerUri()}/{workspaceId}"));
        }

        [HttpGet("{workspaceId}/fidelity")]
        public async Task<ActionResult<SolutionFidelity>> GetFidelityAsync(Guid workspaceId)
        {
            if (!_repositories.TryGetSource<ArtemisMeshWorkspaceEntity>(workspaceId, out var meshWorkspaceRepo))
            {
                return BadRequest("Mesh Workspace does not exist");
            }
            var meshWorkspace = meshWorkspaceRepo.GetRoot();
            return Ok(meshWorkspace.Fidelity);
        }

        [HttpPut("{workspaceId}/globalfidelity")]
        public async Task<ActionResult<Uri>> PutGlobalFidelitySettingsAsync(Guid workspaceId, [FromBody] AimGlobalFidelitySettingDto globalFidelity)
        {
            if (!_repositories.TryGetSource<ArtemisMeshWorkspaceEntity>(workspaceId, out var meshWorkspaceRepo))
            {
                return BadRequest("Mesh Workspace does not exist");
            }
            // The include query asks GetRoot to load the global fidelity settings with the root.
            // The whole object is then replaced by the request body rather than merged field by
            // field.
            var meshWorkspace = meshWorkspaceRepo.GetRoot(q => q.IncludeGlobalFidelity());
            meshWorkspace.GlobalFidelity = globalFidelity;
            await meshWorkspaceRepo.Update(meshWorkspace);

            return Ok(new Uri($"{GetControllerUri()}/{workspaceId}"));
        }

        [HttpGet("{workspaceId}/globalfidelity")]
        public async Task<ActionResult<AimGlobalFidelitySettingDto>> GetGlobalFidelitySettingsAsync(Guid workspaceId)
        {
            if (!_repositories.TryGetSource<ArtemisMeshWorkspaceEntity>(workspaceId, out var meshWorkspaceRepo))
            {
                return BadRequest("Mesh Workspace does not exist");
            }
            // Loaded with the same include query the PUT uses, before the settings are read.
            var mesh = meshWorkspaceRepo.GetRoot(q =>q.IncludeGlobalFidelity());
            return Ok(mesh.GlobalFidelity);
        }

        [HttpPut("{workspaceId}/globalmodeling")]
        public async Task<ActionResult<Uri>> PutGlobalModelingSettingsAsync(Guid workspaceId, [FromBody] GlobalModelingOptions globalModeling)
        {
            if (!_repositories.TryGetSource<ArtemisMeshWorkspaceEntity>(workspaceId, out var meshWorkspaceRepo))
            {
                return BadRequest("Mesh Workspace does not exist");
            }
            var meshWorkspace = meshWorkspaceRepo.GetRoot(q => q.IncludeModelingOptions());
            // Replaces the modeling options wholesale with the body, so fields left out of the
            // request are not carried over from the stored copy.
            meshWorkspace.ModelingOptions = globalModeling;
            await meshWorkspaceRepo.Update(meshWorkspace);

            return Ok(new Uri($"{GetControllerUri()}/{workspaceId}"));
        }

        [HttpGet("{workspaceId}/globalmodeling")]
        public async Task<ActionResult<GlobalModelingOptions>> GetGlobalModelingSettingsAsync(Guid workspaceId)
        {
            if (!_repositories.TryGetSource<ArtemisMeshWorkspaceEntity>(workspaceId, out var meshWorkspaceRepo))
            {
                return BadRequest("Mesh Workspace does not exist");
            }
            var mesh = meshWorkspaceRepo.GetRoot(q => q.IncludeModelingOptions());
            return Ok(mesh.ModelingOptions);
        }

        [HttpDelete]
        public async Task<ActionResult> DeleteAsync(Guid workspaceId)
        {
            if (!_repositories.TryGetSource<ArtemisMeshWorkspaceEntity>(workspaceId, out var meshWorkspaceRepo))
            {
                // Unlike the other endpoints, an unknown id here answers 404.
                return NotFound("Mesh Workspace does not exist");
            }
            // The fetched source is handed back to the root object for deletion, and the reply
            // echoes the id with 200.
            await _repositories.DeleteSource(meshWorkspaceRepo);
            return Ok(workspaceId);
        }

        [HttpGet]
        public async Task<ActionResult<IEnumerable<Guid>>> GetAllAsync()
        {
            // ToList materializes the ids before the response is built; with no workspaces the
            // body is an empty list.
            var meshWorkspaceIds = _repositories.GetIds<ArtemisMeshWorkspaceEntity>().ToList();

            return Ok(meshWorkspaceIds);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Request is null when the controller is called outside an HTTP request, so a fixed
        /// fallback base is used. Otherwise this is the absolute URL of the controller's route,
        /// without the request's own path or query string, and callers append the workspace id to it.
        /// </summary>
        private string GetControllerUri()
        {
            // The fixed path matches the class's Route attribute. PathBase is kept so that any
            // sub-path the app is hosted under stays in the URI.
            return Request == null ? "local://mesh" : UriHelper.BuildAbsolute(Request.Scheme, Request.Host, Request.PathBase, "/meshworkspace");
        }
    }
}
