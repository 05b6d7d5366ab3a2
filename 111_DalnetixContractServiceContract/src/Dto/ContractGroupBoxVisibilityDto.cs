using Dalnetix.Core.Dto;
using Dalnetix.StateMachine.Dto;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    /// <summary>
    /// Where and whether a groupbox shows for a state right and contract type, with its grid
    /// placement in rows and columns.
    /// </summary>
    public class ContractGroupBoxVisibilityDto : ObjectWithIdDto
    {
        /// <summary>
        /// Gets or sets the stateRightDto
        /// </summary>
        public virtual StateRightDto StateRight { get; set; }
        
        /// <summary>
        /// Gets or sets the ContractGroupboxDto
        /// </summary>
        public virtual ContractGroupBoxDto GroupBox { get; set; }

        /// <summary>
        /// Gets or sets the DramerexTypeDto
        /// </summary>
        public virtual DramerexTypeDto CoType { get; set; }
        
        /// <summary>
        /// Gets or sets whether is editable
        /// </summary>
        public virtual bool IsEditable { get; set; }

        /// <summary>
        /// CF_M_ROW
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// CF_M_ROW_SPAN
        /// </summary>
        public int RowSpan { get; set; }

        /// <summary>
        /// CF_M_COLUMN
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// CF_M_COLUMN_SPAN
        /// </summary>
        public int ColumnSpan { get; set; }
    }
}
