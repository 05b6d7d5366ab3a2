/*
 * Task states, from NotStarted at zero and Running, then Cancelled, Failed, Completed and Skipped.
 */
namespace dalnetix.Client.Presentation.Synchronization.Tasks;

public enum TaskStatus
{
    NotStarted,

    Running,

    Cancelled,

    Failed,

    Completed,

    Skipped
}
