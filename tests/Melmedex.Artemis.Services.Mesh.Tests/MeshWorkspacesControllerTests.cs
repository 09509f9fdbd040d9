/*
 * Exercises the workspace endpoints under meshworkspace: create, list, delete, geometry, fidelity,
 * and both settings objects. Each test uses a fresh service.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace Melmedex.Artemis.Services.Mesh.Tests
{
    public class MeshWorkspacesControllerTests
    {
        [Fact]
        public async Task PostCreatesAWorkspaceOnlyOnce()
        {
            using var service = new MeshService();
            var workspaceId = Guid.NewGuid();
            // The first POST with a new id gives 201, and a second POST with the same id gives
            // 400.
            Assert.Equal(HttpStatusCode.Created, (await service.Send("POST", $"meshworkspace?workspaceId={workspaceId}")).Status);
            Assert.Equal(HttpStatusCode.BadRequest, (await service.Send("POST", $"meshworkspace?workspaceId={workspaceId}")).Status);
        }

        [Fact]
        public async Task GetAllListsTheIds()
        {
            using var service = new MeshService();
            var workspaceId = await service.CreateWorkspace();
            // The list holds just the one created id as a JSON array of strings.
            Assert.Equal($"[\"{workspaceId}\"]", (await service.Send("GET", "meshworkspace")).Body);
        }

        [Fact]
        public async Task DeleteRemovesTheWorkspace()
        {
            using var service = new MeshService();
            var workspaceId = await service.CreateWorkspace();
            // Deleting removes the workspace from the list. A second delete of the same id gives
            // 404, not the 400 used elsewhere for missing workspaces.
            Assert.Equal(HttpStatusCode.OK, (await service.Send("DELETE", $"meshworkspace?workspaceId={workspaceId}")).Status);
            Assert.Equal("[]", (await service.Send("GET", "meshworkspace")).Body);
            Assert.Equal(HttpStatusCode.NotFound, (await service.Send("DELETE", $"meshworkspace?workspaceId={workspaceId}")).Status);
        }

        [Fact]
        public async Task GeometryIsStoredAndAMissingWorkspaceIsRejected()
        {
            using var service = new MeshService();
            var workspaceId = await service.CreateWorkspace();
            var geometryId = Guid.NewGuid();
            // The geometry id is read back as a JSON string, and setting it on an unknown
            // workspace gives 400.
            Assert.Equal(HttpStatusCode.OK, (await service.Send("PUT", $"meshworkspace/{workspaceId}/geometry?geometryId={geometryId}")).Status);
            Assert.Equal($"\"{geometryId}\"", (await service.Send("GET", $"meshworkspace/{workspaceId}/geometry")).Body);
            Assert.Equal(HttpStatusCode.BadRequest, (await service.Send("PUT", $"meshworkspace/{Guid.NewGuid()}/geometry?geometryId={geometryId}")).Status);
        }

        [Fact]
        public async Task FidelityIsStored()
        {
            using var service = new MeshService();
            var workspaceId = await service.CreateWorkspace();
            await service.Send("PUT", $"meshworkspace/{workspaceId}/fidelity?fidelity=High");
            // High is returned as its number, 2.
            Assert.Equal("2", (await service.Send("GET", $"meshworkspace/{workspaceId}/fidelity")).Body);
        }

        /// <summary>
        /// Runs once per settings endpoint, since both replace their whole object.
        /// </summary>
        [Theory]
        [InlineData("globalfidelity")]
        [InlineData("globalmodeling")]
        public async Task SettingsAreReplacedAsSent(string settings)
        {
            using var service = new MeshService();
            var workspaceId = await service.CreateWorkspace();
            // The first object holds two fields, so the check below shows that the second PUT
            // replaces the object rather than merging into it.
            await service.Send("PUT", $"meshworkspace/{workspaceId}/{settings}", "{\"level\":3,\"adaptive\":true}");
            Assert.Equal(HttpStatusCode.OK, (await service.Send("PUT", $"meshworkspace/{workspaceId}/{settings}", "{\"level\":4}")).Status);
            // adaptive is gone and only level 4 remains.
            Assert.Equal("{\"level\":4}", (await service.Send("GET", $"meshworkspace/{workspaceId}/{settings}")).Body);
        }
    }
}
