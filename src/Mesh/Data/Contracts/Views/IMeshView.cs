/*
 * Marker interface with no members. The workspace entity implements it so it can be served as a
 * mesh view.
 */
namespace Melmedex.Artemis.Mesh.Data.Contracts.Views
{
    public interface IMeshView
    {
    }
}
