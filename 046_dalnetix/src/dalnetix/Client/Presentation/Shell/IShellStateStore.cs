/*
 * Loads and saves the shell's ShellLayoutState through a matching pair of calls.
 */
namespace dalnetix.Client.Presentation.Shell
{
    public interface IShellStateStore
    {
        ShellLayoutState Load();

        void Save(ShellLayoutState state);
    }
}
