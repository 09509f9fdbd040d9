/*
 * Maps one SQLite file that holds a workspace, its two settings objects and its controls. The
 * workspace owns exactly one row of each settings type and any number of control rows, and each
 * control owns exactly one definition row. The links are shadow foreign keys named WorkspaceId and
 * ControlId. The DTO types define no key, so MapDto gives each one a shadow integer key and keeps
 * its free-form fields as JSON text.
 */
using Melmedex.Artemis.Contracts.Data.Settings;
using Melmedex.Artemis.Data.Contracts.Models;
using Melmedex.Artemis.Simulation.Contracts.Data.Objects.AuxiliaryDefinitions.Mesh;
using Melmedex.Artemis.Simulation.Contracts.Data.Settings;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Text.Json;

namespace Melmedex.Artemis.Data.Repositories
{
    /// <summary>
    /// One SQLite database file: a workspace, its settings and its controls, each DTO in a table of its own.
    /// </summary>
    public class ArtemisDbContext : DbContext
    {
        private readonly string _path;

        public ArtemisDbContext(string path)
        {
            _path = path;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // With pooling off, no pooled connection keeps the file open after the context is
            // disposed, so the file can be deleted or reopened by a fresh context.
            optionsBuilder.UseSqlite(new SqliteConnectionStringBuilder { DataSource = _path, Pooling = false }.ToString());
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            var workspace = modelBuilder.Entity<ArtemisMeshWorkspaceEntity>();
            // The WorkspaceId column lives on the settings table. IsRequired means a settings row
            // cannot exist without a workspace to point to.
            workspace.HasOne(entity => entity.GlobalFidelity).WithOne().HasForeignKey<AimGlobalFidelitySettingDto>("WorkspaceId").IsRequired();
            workspace.HasOne(entity => entity.ModelingOptions).WithOne().HasForeignKey<GlobalModelingOptions>("WorkspaceId").IsRequired();
            // A workspace can have many controls, and the link is not marked required, so the
            // control table's WorkspaceId is optional.
            workspace.HasMany(entity => entity.MeshingControls).WithOne().HasForeignKey("WorkspaceId");
            // Each control owns exactly one definition, linked by a shadow ControlId on the
            // definition table.
            modelBuilder.Entity<ArtemisMeshControlEntity>()
                .HasOne(entity => entity.Definition).WithOne().HasForeignKey<MeshingControlDto>("ControlId").IsRequired();
            MapDto<AimGlobalFidelitySettingDto>(modelBuilder);
            MapDto<GlobalModelingOptions>(modelBuilder);
            MapDto<MeshingControlDto>(modelBuilder);
        }

        /// <summary>
        /// None of the three DTO types has a property EF Core would pick as a key, so an integer
        /// shadow column named Key serves as one, and its values are generated on insert.
        /// </summary>
        private static void MapDto<TDto>(ModelBuilder modelBuilder) where TDto : class
        {
            var dto = modelBuilder.Entity<TDto>();
            dto.Property<int>("Key");
            dto.HasKey("Key");
            // EF Core cannot store a dictionary of JSON elements as a column, so it is stored as
            // one text column. For example, {"level":3} is written as that text and read back into
            // the same single field, which is why clients get their fields back as they sent them.
            dto.Property<Dictionary<string, JsonElement>>("ExtensionData").HasConversion(
                fields => JsonSerializer.Serialize(fields, (JsonSerializerOptions)null),
                text => JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(text, (JsonSerializerOptions)null));
        }
    }
}
