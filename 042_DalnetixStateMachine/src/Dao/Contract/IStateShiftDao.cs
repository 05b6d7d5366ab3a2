/*
 * Declares data access for StateShift records: picking a start shift from a list of state ids, and
 * loading the shifts for a string key.
 */
using Dalnetix.Core.Dao;
using Dalnetix.StateMachine.Domain;

using System;
using System.Collections.Generic;

namespace Dalnetix.StateMachine.Dao.Contract
{
    public interface IStateShiftDao : IDao<StateShift>
    {
        StateShift GetStartState(IList<Guid> states);
        IList<StateShift> GetStateModel(string key);
    }
}
