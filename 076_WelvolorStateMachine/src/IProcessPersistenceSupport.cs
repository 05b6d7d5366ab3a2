/*
 * Async store for processes that can save one, remove one by id, or load one, and the load may
 * return null.
 */
namespace Welvolor.StateMachine;

  public interface IProcessPersistenceSupport
    {
      Task PersistAsync(IProcess obj, CancellationToken ct = default(CancellationToken));
      Task RemoveAsync(string id, CancellationToken ct = default(CancellationToken));
      Task<IProcess?> GetPersistedAsync(object id, CancellationToken ct = default(CancellationToken));
    }
