/*
 * Describes one boundary row of a discount, holding a minimum percentage, a minimum amount and a
 * bonus, and reports those three values as change-log entries under _0683 column names.
 */
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NDiscountBoundary : BaseObject, IChangeLogObject
    {
        public G2NDiscountBoundary()
        {
            BeTypeNumber = 683;
        }

        public G2NDiscountBoundary(Guid id)
        {
            this.Id = id;
        }

        /// <summary>
        /// Back-reference to the owning discount; it appears neither in the change log nor in the
        /// DTO built by CreateDto.
        /// </summary>
        public virtual G2NDiscount Discount { get; set; }
        public virtual decimal MinPercentage { get; set; }
        public virtual decimal MinAmount { get; set; }
        public virtual decimal Bonus { get; set; }

        public virtual List<ChangeLogElement> GetChangeLogs()
        {
            List<ChangeLogElement> changeLogs = new List<ChangeLogElement>
            {
                new ChangeLogElement { ColumnName = "MIN_PERCENTAGE_0683", PropertyName = "MinPercentage", NewValue = this.MinPercentage },
                new ChangeLogElement { ColumnName = "MIN_AMOUNT_0683", PropertyName = "MinAmount", NewValue = this.MinAmount },
                new ChangeLogElement { ColumnName = "BONUS_0683", PropertyName = "Bonus", NewValue = this.Bonus },
            };

            return changeLogs;
        }

        /// <summary>
        /// Returns null for insert logs, as GetDeleteLogs does for delete logs, so callers must
        /// handle a null list.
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
