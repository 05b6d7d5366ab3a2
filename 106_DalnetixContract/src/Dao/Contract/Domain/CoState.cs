/*
 * Mapped record of a DramerexType state on a contract, with a non-nullable Date; ContractDomain
 * exposes a list of these as States.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
    public class CoState : BaseObject
    {
        public CoState()
        {
            BeTypeNumber = 3106;
        }

        public virtual ContractDomain Contract { get; set; }

        public virtual DramerexType State { get; set; }

        public virtual DateTime Date { get; set; }
    }
}
