/*
 * Contract for an executable step that takes a parameter string and returns an IActionResult.
 */
namespace Welvolor.StateMachine;

  public interface IAction
    {
        string Id { get; set; }
        void SetParams(string parameters);
        Task<IActionResult> ExecuteAsync(IProcess context, object? eventdata = null, 
            CancellationToken ct = default(CancellationToken));
    }
