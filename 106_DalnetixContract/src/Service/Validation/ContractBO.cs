/*
 * Wraps a contract's values with its custom field values, a source tag and a state-shift
 * parameter. Values can only be set through the constructor; Source defaults to "WinClient".
 */
using System.Collections.Generic;
using System.ComponentModel;
using Dalnetix.Contract.Service.Contract.Validation;

namespace Dalnetix.Contract.Service.Validation
{
    [DisplayName("TelsaVio.Core.Objects.Finance.Contract.ContractBO")]
    public class ContractBO : IContractBO
    {
        public ContractBO(IContractVO vo)
        {
            Values = vo;
        }

        public IContractVO Values { get; private set; }

        public List<ICoFieldValueVO> CustomFields { get; set; }

        public string Source { get; set; } = "WinClient";
        public string StateShiftParameter { get; set; }
    }
}
