/*
 * Mapped link row that ties a ContractTemplate to a StateRight for a given CoType, with no
 * behaviour beyond the constructor's type number.
 */
using Dalnetix.Core.Domain;
using Dalnetix.StateMachine.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
	public class ContractTemplateStateRight : BaseObject
	{
        public ContractTemplateStateRight()
        {
            BeTypeNumber = 3120;
        }

        public virtual DramerexType CoType { get; set; }
        public virtual ContractTemplate Template { get; set; }
        public virtual StateRight StateRight { get; set; }
	}
}
