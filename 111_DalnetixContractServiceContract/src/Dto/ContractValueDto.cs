using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.Contract.Service.Contract.Dto
{

    /// <summary>
    /// La Dto mirror di dalnetix.contract.coContractValue
    /// </summary>
    public class ContractValueDto : ObjectWithIdDto
    {
        /// <summary>
        /// Info sul contratto a cui appartiene il valore
        /// </summary>
        /// <value>
        /// The contract.
        /// </value>
        public virtual ContractDto Contract { get; set; }

        /// <summary>
        /// Info sul campo di pertinenza
        /// </summary>
        /// <value>
        /// The field.
        /// </value>
        public virtual ContractFieldDto Field { get; set; }

        /// <summary>
        /// Info sul tipo del campo
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public virtual DramerexTypeDto Type { get; set; }

        /// <summary>
        /// Il valore
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public virtual string Value { get; set; }
        /// <summary>
        /// Label del campo
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public virtual string Label { get; set; }

        /// <summary>
        /// Indica se il campo e' stato modificato.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
        /// </value>
        public bool IsDirty { get; set; }
        /// <summary>
        /// Indica se il campo e' abilitato.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled { get; set; }
    }
}
