/*
 * Runs the real service in-process over HTTP with its data kept in a temporary folder unique to
 * each instance. Send returns both the status code and the body text without throwing on error
 * codes. Restart lets a test check that data survives a new host.
 */
using Microsoft.AspNetCore.Mvc.Testing;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Melmedex.Artemis.Services.Mesh.Tests
{
    /// <summary>
    /// The real service over HTTP, its DataFolder a temporary folder.
    /// </summary>
    public sealed class MeshService : IDisposable
    {
        /// <summary>
        /// A new Guid per instance keeps concurrently running tests out of each other's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private WebApplicationFactory<Program> _factory;
        private HttpClient _client;

        public MeshService()
        {
            Restart();
        }

        public void Restart()
        {
            // The old host is disposed before the new one starts, so only one host uses the folder
            // at a time.
            _factory?.Dispose();
            // UseSetting overrides the DataFolder value that Program reads.
            _factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder => builder.UseSetting("DataFolder", _folder));
            // Relative URIs passed to Send resolve against this base address.
            _client = _factory.CreateClient(new WebApplicationFactoryClientOptions { BaseAddress = new Uri("http://127.0.0.1") });
        }

        public async Task<(HttpStatusCode Status, string Body)> Send(string method, string uri, string json = null)
        {
            var request = new HttpRequestMessage(new HttpMethod(method), uri);
            // Content is attached only when JSON is given, and is marked as application/json.
            if (json != null)
            {
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }
            var response = await _client.SendAsync(request);
            return (response.StatusCode, await response.Content.ReadAsStringAsync());
        }

        public async Task<Guid> CreateWorkspace()
        {
            var workspaceId = Guid.NewGuid();
            // The response is not checked, so callers get the id even if creation failed.
            await Send("POST", $"meshworkspace?workspaceId={workspaceId}");
            return workspaceId;
        }

        public void Dispose()
        {
            // The host is stopped before the folder is deleted, so no request is still using the
            // database files while they are removed.
            _factory.Dispose();
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }
    }
}
