using Melmedex.Artemis.Data.Contracts.Repositories;
using Melmedex.Artemis.Data.Repositories;
using Melmedex.Artemis.Module.Contracts;
using Melmedex.Artemis.Services.Mesh;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

// Hosts the mesh service's controllers over one root repository source and one module manager,
// both registered as singletons.
var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers();
// DataFolder comes from configuration with "data" as the default; the tests override it with a
// temporary folder. The single instance holds only the folder path.
builder.Services.AddSingleton<IRootRepositorySource>(services =>
    new RootRepositorySource(services.GetRequiredService<IConfiguration>().GetValue("DataFolder", "data")));
builder.Services.AddSingleton<IModuleManager, MeshModuleManager>();

var app = builder.Build();
app.MapControllers();
app.Run();
