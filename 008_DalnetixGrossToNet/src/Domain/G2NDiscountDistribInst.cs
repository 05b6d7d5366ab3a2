/*
 * Links a discount to a distributor, an optional bill-to distributor, their institution codes, an
 * institution and a dynamic-field value, each row with its own validity range. GetChangeLogs
 * reports these for the change log, and the mapping helper flattens the distributors and
 * institution to ids when building the DTO.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NDiscountDistribInst : BaseObject, IChangeLogObject
    {
        public G2NDiscountDistribInst()
        {
            BeTypeNumber = 681;
        }

        public G2NDiscountDistribInst(Guid id)
        {
            this.Id = id;
        }

        /// <summary>
        /// The owning discount is left out of both the change-log list and the DTO.
        /// </summary>
        public virtual G2NDiscount Discount { get; set; }
        public virtual Distributor Distributor { get; set; }
        public virtual Distributor BillToDistributor { get; set; }
        public virtual string DistributorInstitutionCode { get; set; }
        public virtual string BillToDistributorInstitutionCode { get; set; }
        public virtual string DynFieldValue { get; set; }
        /// <summary>
        /// Nullable; unlike DynFieldValue it is not part of the change log, though the DTO copies
        /// it.
        /// </summary>
        public virtual Guid? DynFieldId { get; set; }
        public virtual Institution Institution { get; set; }

        /// <summary>
        /// Each call builds a new list of current values; ValidFrom and ValidTo are inherited from
        /// BaseObject. Distributor, BillToDistributor and Institution are logged as objects, not as
        /// ids.
        /// </summary>
        public virtual List<ChangeLogElement> GetChangeLogs()
        {
            List<ChangeLogElement> changeLogs = new List<ChangeLogElement>
            {
                new ChangeLogElement { ColumnName = "ID_5010_DISTRIBUTOR", PropertyName = "Distributor", NewValue = this.Distributor },
                new ChangeLogElement { ColumnName = "ID_5010_DISTRIBUTOR_BILLTO", PropertyName = "BillToDistributor", NewValue = this.BillToDistributor },
                new ChangeLogElement { ColumnName = "DISTRIB_INST_CODE_0681", PropertyName = "DistributorInstitutionCode", NewValue = this.DistributorInstitutionCode },
                new ChangeLogElement { ColumnName = "DISTRIB_INST_CODE_BILLTO_0681", PropertyName = "BillToDistributorInstitutionCode", NewValue = this.BillToDistributorInstitutionCode },
                new ChangeLogElement { ColumnName = "DFITEM_VALUE_0064", PropertyName = "DynFieldValue", NewValue = this.DynFieldValue },
                new ChangeLogElement { ColumnName = "VALIDFROM_0681", PropertyName = "ValidFrom", NewValue = this.ValidFrom },
                new ChangeLogElement { ColumnName = "VALIDTO_0681", PropertyName = "ValidTo", NewValue = this.ValidTo },
                new ChangeLogElement { ColumnName = "ID_0012_INSTITUTION", PropertyName = "Institution", NewValue = this.Institution }
            };
            return changeLogs;
        }

        /// <summary>
        /// Returns null rather than an empty list; GetDeleteLogs does the same.
        /// </summary>
        public virtual List<ChangeLogElement> GetInsertLogs()
        {
            return null;
        }

        public virtual List<ChangeLogElement> GetDeleteLogs()
        {
            return null;
        }
    }
}
