/*
 * Base for contract workflow actions, with warning checks. A warning counts as acknowledged when
 * its key is in the contract's Warnings list; a null contract or list gives false. An empty
 * warnings sequence counts as all acknowledged.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.StateMachine;

namespace Dalnetix.Contract.Service.StateMachine
{
    public abstract class ContractAction : DalnetixAction<ContractProcess>
    {
        protected bool HasAcknowledgedWarning(ContractProcess process, string warningKey)
        {
            return process.Contract?.Warnings?.Any(w => w == warningKey) == true;
        }

        protected bool HasAcknowledgedAllWarnings(ContractProcess process, IEnumerable<string> warnings)
        {
            return warnings.All(w => HasAcknowledgedWarning(process, w));
        }
    }
}
