using System.Collections.Generic;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    //avoid the use of 'System.ComponentModel.BindingList<ContractFieldValueListDto>' instead of 'System.Collections.Generic.List<ContractFieldValueListDto>for optimalization in nhibernate

    public class ContractFieldDto : ObjectWithIdDto
    {
        /// <summary>
        /// Gets or sets the displayname of the field
        /// </summary>
        public virtual string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the place holder of the field (text box)
        /// </summary>
        public virtual string PlaceHolder { get; set; }

        /// <summary>
        /// Gets or sets the type of the field
        /// </summary>
        public virtual string Type { get; set; }

        /// <summary>
        /// When true, the value is taken from a previous contract.
        /// </summary>
        public virtual bool LoadFromPrevious { get; set; }

        /// <summary>
        /// Gets or sets the sorder of the field
        /// </summary>
        public virtual int Sorder { get; set; }

        /// <summary>
        /// Gets or sets the default value of the field
        /// </summary>
        public virtual string DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the key value of the field
        /// </summary>
        public virtual string Key { get; set; }

        /// <summary>
        /// When true, the field must be filled.
        /// </summary>
        public virtual bool IsMandatory { get; set; }

        /// <summary>
        /// Gets or sets the type of the validation
        /// </summary>
        public virtual DramerexTypeDto ValidationType { get; set; }
                    
        /// <summary>
        /// Gets or sets type of the write through 
        /// </summary>
        public virtual DramerexTypeDto WriteThroughType { get; set; }

        /// <summary>
        /// Gets or sets log history
        /// </summary>
        public virtual bool LogHistory { get; set; }

        /// <summary>
        /// Gets or sets history item count
        /// </summary>
        public virtual int? HistoryItemCount { get; set; }
           
        /// <summary>
        /// Gets or sets history in month
        /// </summary>
        public virtual int? HistoryInMonths { get; set; }

        /// <summary>
        /// Gets or sets value list
        /// </summary>
        public virtual List<ContractFieldValueListDto> ValueList { get; set; }
        
        /// <summary>
        /// Gets or sets field groupbox
        /// </summary>
        public virtual List<ContractFieldGroupBoxDto> FieldGroupboxs { get; set; }

    }
}
