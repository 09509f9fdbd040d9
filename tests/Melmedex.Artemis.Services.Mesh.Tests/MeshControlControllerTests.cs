/*
 * Exercises the control endpoints under mesh/{workspaceId}/controls. Each test starts from a fresh
 * service with one control posted, so the tests share no data.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace Melmedex.Artemis.Services.Mesh.Tests
{
    public class MeshControlControllerTests
    {
        /// <summary>
        /// The field is shared by every test, which causes no clash because each test uses its own
        /// service and folder.
        /// </summary>
        private static readonly Guid ObjectId = Guid.NewGuid();

        private static async Task<(MeshService Service, Guid WorkspaceId)> WithControl()
        {
            var service = new MeshService();
            var workspaceId = await service.CreateWorkspace();
            // Expects 201 with the object id as a JSON string in the body. The extra size field is
            // posted to check that such fields are kept.
            Assert.Equal((HttpStatusCode.Created, $"\"{ObjectId}\""), await service.Send("POST", $"mesh/{workspaceId}/controls", $"{{\"objectId\":\"{ObjectId}\",\"size\":0.5}}"));
            return (service, workspaceId);
        }

        [Fact]
        public async Task PostRejectsADuplicateAndAMissingWorkspace()
        {
            var (service, workspaceId) = await WithControl();
            using (service)
            {
                // Posting the same object id again fails with 400, and so does posting to a
                // workspace id that was never created.
                Assert.Equal(HttpStatusCode.BadRequest, (await service.Send("POST", $"mesh/{workspaceId}/controls", $"{{\"objectId\":\"{ObjectId}\"}}")).Status);
                Assert.Equal(HttpStatusCode.BadRequest, (await service.Send("POST", $"mesh/{Guid.NewGuid()}/controls", $"{{\"objectId\":\"{ObjectId}\"}}")).Status);
            }
        }

        [Fact]
        public async Task PutTakesTheRouteIdAndRejectsAnother()
        {
            var (service, workspaceId) = await WithControl();
            using (service)
            {
                // The body carries no objectId, so the route's id is used. The following GET shows
                // that the route id is kept and size changed from 0.5 to 0.25.
                Assert.Equal(HttpStatusCode.OK, (await service.Send("PUT", $"mesh/{workspaceId}/controls/{ObjectId}", "{\"size\":0.25}")).Status);
                Assert.Equal($"{{\"objectId\":\"{ObjectId}\",\"size\":0.25}}", (await service.Send("GET", $"mesh/{workspaceId}/controls/{ObjectId}")).Body);
                // A body objectId that differs from the route id is rejected with 400.
                Assert.Equal(HttpStatusCode.BadRequest, (await service.Send("PUT", $"mesh/{workspaceId}/controls/{ObjectId}", $"{{\"objectId\":\"{Guid.NewGuid()}\"}}")).Status);
            }
        }

        [Fact]
        public async Task DeleteUnlinksAndRemovesTheControl()
        {
            var (service, workspaceId) = await WithControl();
            using (service)
            {
                // After the delete, the workspace lists no controls, and fetching the control
                // gives ControllerUtil's "Object does not exist" with 400.
                Assert.Equal(HttpStatusCode.OK, (await service.Send("DELETE", $"mesh/{workspaceId}/controls/{ObjectId}")).Status);
                Assert.Equal("[]", (await service.Send("GET", $"mesh/{workspaceId}/controls")).Body);
                Assert.Equal((HttpStatusCode.BadRequest, "Object does not exist"), await service.Send("GET", $"mesh/{workspaceId}/controls/{ObjectId}"));
            }
        }

        [Fact]
        public async Task GetGivesTheDefinitionAsPosted()
        {
            var (service, workspaceId) = await WithControl();
            using (service)
            {
                // The definition comes back with objectId first and then the extra fields as
                // posted.
                Assert.Equal($"{{\"objectId\":\"{ObjectId}\",\"size\":0.5}}", (await service.Send("GET", $"mesh/{workspaceId}/controls/{ObjectId}")).Body);
            }
        }

        [Fact]
        public async Task GetAllListsTheControlIds()
        {
            var (service, workspaceId) = await WithControl();
            using (service)
            {
                // The control list holds only the object ids.
                Assert.Equal($"[\"{ObjectId}\"]", (await service.Send("GET", $"mesh/{workspaceId}/controls")).Body);
            }
        }
    }
}
