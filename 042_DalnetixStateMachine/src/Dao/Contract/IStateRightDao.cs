/*
 * Declares data access for StateRight records and adds a lookup of the rights for one state id.
 */
using Dalnetix.Core.Dao;
using Dalnetix.StateMachine.Domain;

using System;
using System.Collections.Generic;

namespace Dalnetix.StateMachine.Dao.Contract
{
    public interface IStateRightDao : IDao<StateRight>
    {
        IList<StateRight> GetRights(Guid stateid);
    }
}
