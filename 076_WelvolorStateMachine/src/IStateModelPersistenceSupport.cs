/*
 * Synchronous store that saves a state model and loads one by id.
 */
namespace Welvolor.StateMachine;

  public interface IStateModelPersistenceSupport
    {
        void Persist(IStateModel obj);
        IStateModel? GetPersisted(object id);
    }
