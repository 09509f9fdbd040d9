/*
 * Serves HTTP create, update, delete, read and list operations for the meshing controls of the
 * mesh workspace named by workspaceId in the route. Each request first resolves the workspace,
 * either straight from the injected repository source or through ControllerUtil. It then works on
 * the mesh control repository taken from that workspace source. Create and delete touch both the
 * control entity in its own repository and the workspace root's MeshingControls collection, and
 * the two must stay in step. Update replaces only the stored definition.
 */
using Melmedex.Artemis.Data.Contracts.Models;
using Melmedex.Artemis.Data.Contracts.Repositories;
using Melmedex.Artemis.Data.Contracts.Util;
using Melmedex.Artemis.Mesh.Data.Contracts;
using Melmedex.Artemis.Services.Contracts.Controllers;
using Melmedex.Artemis.Services.Contracts.Util;
using Melmedex.Artemis.Simulation.Contracts.Data.Objects.AuxiliaryDefinitions.Mesh;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Melmedex.Artemis.Services.Mesh.Controllers.Controls
{
    [ApiController, ApiConventionType(typeof(DefaultApiConventions)), Route("mesh/{workspaceId}/controls")]
    public class MeshControlController : DtoControllerBase<MeshingControlDto>
    {
        protected readonly IRootRepositorySource Repositories;

        public MeshControlController(IRootRepositorySource repositories)
        {
            Repositories = repositories;
        }

        /// <summary>
        /// Runs before POST and PUT store anything. This base version accepts every DTO, and a
        /// derived controller can return false with its own result to reject the request.
        /// </summary>
        protected virtual bool AcceptDto(MeshingControlDto dto, out ActionResult result)
        {
            result = this.Ok();
            return true;
        }

        [HttpPost]
        public async Task<ActionResult<Uri>> PostAsync(
            Guid workspaceId,
            [FromBody] MeshingControlDto dto)
        {
            if (!AcceptDto(dto, out var result))
            {
                return result;
            }

            // An unknown workspace gives 400 rather than 404.
            if (!Repositories.TryGetSource<ArtemisMeshWorkspaceEntity>(workspaceId, out var source))
            {
                return this.BadRequest("Mesh Workspace does not exist");
            }

            IEntityRepository<ArtemisMeshControlEntity> meshControlsRepo = source.GetMeshControlRepo();

            // A DTO whose ObjectId already exists is refused, so the workspace root never lists
            // two controls with one Id.
            if (meshControlsRepo.TryGetOne(dto.ObjectId, out ArtemisMeshControlEntity _))
            {
                return this.BadRequest("Object already exists");
            }

            ArtemisMeshControlEntity entity = new ArtemisMeshControlEntity()
            {
                Id = dto.ObjectId,
                Definition = dto
            };

            // The entity is created in its repository first. It is then added to the root, which
            // is loaded with its controls included so that the added entry joins the full
            // collection.
            await meshControlsRepo.Create(entity);
            
            var root = source.GetRoot(q => q.IncludeControls());
            root.MeshingControls.Add(entity);
            await source.Update(root);

            return Created($"{GetControllerUri(workspaceId)}/{dto.ObjectId}", dto.ObjectId);
        }

        [HttpPut("{objectId}")]
        public async Task<ActionResult<Uri>> PutAsync(
            Guid workspaceId,
            Guid objectId,
            [FromBody] MeshingControlDto dto)
        {
            // An empty ObjectId in the body is accepted and filled from the route; a different
            // non-empty Id is refused. For example, route Id A with an empty body Id leaves the
            // DTO with Id A.
            if (dto.ObjectId != Guid.Empty && dto.ObjectId != objectId)
            {
                return this.BadRequest("Object ID mismatch in DTO");
            }
            dto.ObjectId = objectId;

            if (!AcceptDto(dto, out var result))
            {
                return result;
            }

            if (!ControllerUtil.TryGetMeshControlInWorkspace(Repositories, workspaceId, objectId, out var error, out var targets))
            {
                return this.BadRequest(error);
            }

            // A PUT cannot change a control's concrete DTO type, because the stored control is
            // checked against the runtime type of the incoming DTO.
            if (!targets.MeshControl.IsDtoType(dto.GetType()))
            {
                return this.BadRequest("Object type mismatch");
            }

            targets.MeshControl.Definition = dto;

            // Only the control entity is saved here; the workspace root is left alone because its
            // membership does not change.
            await targets.WorkspaceRepository.GetMeshControlRepo().Update(targets.MeshControl);

            return Ok($"{GetControllerUri(workspaceId)}/{objectId}");
        }

        [HttpDelete("{objectId}")]
        public async Task<ActionResult<Guid>> DeleteAsync(Guid workspaceId, Guid objectId)
        {
            if (!ControllerUtil.TryGetMeshControlInWorkspace(Repositories, workspaceId, objectId, out var error, out var targets))
            {
                return BadRequest(error);
            }

            // Single throws unless exactly one entry in the workspace's collection has the
            // control's Id.
            var control = targets.MeshWorkspace.MeshingControls.Single(control => control.Id == targets.MeshControl.Id);

            // The root is saved only when the entry was actually removed; the control entity is
            // deleted after that in either case.
            if (targets.MeshWorkspace.MeshingControls.Remove(control))
            {
                await targets.WorkspaceRepository.Update(targets.MeshWorkspace);
            }

            await targets.WorkspaceRepository.GetMeshControlRepo().Delete(targets.MeshControl);

            return Ok(objectId);
        }

        [HttpGet("{objectId}")]
        public async Task<ActionResult<MeshingControlDto>> GetAsync(
            Guid workspaceId,
            Guid objectId)
        {

            if (!ControllerUtil.TryGetMeshControlInWorkspace(Repositories, workspaceId, objectId, out var error, out var targets))
            {
                return BadRequest(error);
            }

            return Ok(targets.MeshControl.Definition);
        }

        [HttpGet]
        public async Task<ActionResult<IEnumerable<Guid>>> GetAllAsync(Guid workspaceId)
        {
            if (!Repositories.TryGetSource<ArtemisMeshWorkspaceEntity>(workspaceId, out var source))
            {
                return this.BadRequest("Mesh Workspace does not exist");
            }

            // Ids come back in collection order, and the list is empty when the workspace has no
            // controls.
            var guids = source.GetRoot(query => query.IncludeControls()).MeshingControls.Select(entity => entity.Id).ToList();
            
            return Ok(guids);
        }

        private string GetControllerUri(Guid workspaceId)
        {
            return Request == null ? $"local://mesh/{workspaceId}/controls" : UriHelper.BuildAbsolute(Request.Scheme, Request.Host, Request.PathBase, $"/mesh/{workspaceId}/controls");
        }
    }
}
