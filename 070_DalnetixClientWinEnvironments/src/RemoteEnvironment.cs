using System.Threading.Tasks;

namespace Dalnetix.Client.Win.Environments
{
    public enum EnvironmentKind
    {
        Local,
        Tunnel,
    }

    public enum EnvironmentStepState
    {
        Pending,
        Running,
        Done,
        Failed,
    }

    /// <summary>User interactions the environment machinery needs, so that this library stays free of
    /// UI dependencies.</summary>
    public interface IEnvironmentInteraction
    {
        /// <summary>
        /// Returns null when no password is given.
        /// </summary>
        Task<string?> AskPasswordAsync(string? message);
        /// <summary>
        /// Returns true only when the user agrees.
        /// </summary>
        Task<bool> ConfirmAsync(string message);
        Task ShowMessageAsync(string message, bool isError);
    }
}
