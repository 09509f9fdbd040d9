/*
 * Checks that the whole workspace is served as one document after every part of it has been set
 * and the host restarted.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace Melmedex.Artemis.Services.Mesh.Tests
{
    public class MeshControllerTests
    {
        [Fact]
        public async Task TheWholeWorkspaceIsServedAndOutlivesARestart()
        {
            using var service = new MeshService();
            var workspaceId = await service.CreateWorkspace();
            var geometryId = Guid.NewGuid();
            var objectId = Guid.NewGuid();
            await service.Send("PUT", $"meshworkspace/{workspaceId}/geometry?geometryId={geometryId}");
            await service.Send("PUT", $"meshworkspace/{workspaceId}/fidelity?fidelity=Medium");
            await service.Send("PUT", $"meshworkspace/{workspaceId}/globalfidelity", "{\"level\":3}");
            await service.Send("PUT", $"meshworkspace/{workspaceId}/globalmodeling", "{\"gravity\":true}");
            await service.Send("POST", $"mesh/{workspaceId}/controls", $"{{\"objectId\":\"{objectId}\",\"size\":0.5}}");
            // Restart builds a new host over the same folder, so the assertions read from the
            // files and not from memory.
            service.Restart();

            // Medium appears as 1, both settings objects appear as sent, and each control appears
            // with its id and full definition.
            Assert.Equal(
                $"{{\"id\":\"{workspaceId}\",\"geometryId\":\"{geometryId}\",\"fidelity\":1,\"globalFidelity\":{{\"level\":3}},\"modelingOptions\":{{\"gravity\":true}},"
                + $"\"meshingControls\":[{{\"id\":\"{objectId}\",\"definition\":{{\"objectId\":\"{objectId}\",\"size\":0.5}}}}]}}",
                (await service.Send("GET", $"mesh/{workspaceId}")).Body);
            // An unknown store gives 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await service.Send("GET", $"mesh/{Guid.NewGuid()}")).Status);
        }
    }
}
