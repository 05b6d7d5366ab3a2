using System;
using System.Collections.Generic;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    /// <summary>
    /// Parsed ContractGroupBox
    /// </summary>
    public class ParsedContractGroupBoxDto
    {
        /// <summary>
        /// Id of the source groupbox.
        /// </summary>
        public Guid Id { get; set; }
        
        /// <summary>
        /// Gets or sets name
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Gets or sets the key value
        /// </summary>
        public virtual string Key { get; set; }

        /// <summary>
        /// the row of the groupbox
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// whether the values are editable
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        /// the field values of the groupbox
        /// </summary>
        public List<ContractValueFieldDto> FieldValues { get; set; }

        /// <summary>
        /// A field paired with its value for display inside a parsed groupbox.
        /// </summary>
        public class ContractValueFieldDto
        {
            /// <summary>
            /// Gets or sets the CF_SORDER
            /// </summary>
            public int Sorder { get; set; }

            /// <summary>
            /// Gets or sets the contract field
            /// </summary>
            public ContractFieldDto Field { get; set; }

            /// <summary>
            /// Gets or sets the ContractValue
            /// </summary>
            public ContractValueDto Value { get; set; }
        }
    }
}
