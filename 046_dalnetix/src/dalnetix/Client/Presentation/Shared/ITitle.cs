/*
 * Exposes a read-only title string for anything that has one.
 */
namespace dalnetix.Client.Presentation.Shared
{
    public interface ITitle
    {
        string Title { get; }
    }
}
