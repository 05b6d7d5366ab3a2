/*
 * Links a person to a contract as signer, together with a position text.
 */
using TelsaVio.Core.Values;
using System;

namespace welvolor.dalnetix.Core.Values.Finance.Contract
{
    public class ContractSignerVO : BaseVO
    {
        public PersonVO Person { get; set; }
        public String ContractSignerPosition { get; set; } = "";

        public ContractSignerVO()
            : base()
        { }

        public ContractSignerVO(Guid pId)
            : base(pId)
        { }

        /// <summary>
        /// Sets Person; the position stays at its empty default.
        /// </summary>
        public ContractSignerVO(PersonVO pPers)
            : base()
        {
            Person = pPers;
        }
    }
}
