/*
 * Mapped value of one CoField on one contract, stored as Value with a display Label, that logs
 * itself through IChangeLogObject under the field's DisplayName. Updates and deletes produce one
 * entry each, and inserts produce none. Field must be set before either of those log methods runs.
 */
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
    public class CoValue : BaseObject, IChangeLogObject
    {
        public CoValue()
        {
            BeTypeNumber = 3111;
        }

        public virtual ContractDomain Contract { get; set; }

        public virtual CoField Field { get; set; }

        public virtual DramerexType Type { get; set; }

        public virtual string Value { get; set; }

        public virtual string Label { get; set; }

        /// <summary>
        /// The update entry logs only Label, even when it is empty.
        /// </summary>
        public virtual List<ChangeLogElement> GetChangeLogs()
        {
            return new List<ChangeLogElement>
            {
                new ChangeLogElement
                {
                    ColumnName = Field.DisplayName,
                    NewValue = Label,
                    PropertyName = "Value"
                }
            };
        }

        public virtual List<ChangeLogElement> GetInsertLogs()
        {
            // Returns null rather than an empty list, so callers must handle a null result.
            return null;
        }

        /// <summary>
        /// Falls back to Value when Label is null or empty; for example, Label "" with Value "42"
        /// logs "42".
        /// </summary>
        public virtual List<ChangeLogElement> GetDeleteLogs()
        {
            return new List<ChangeLogElement>
                       {
                           new ChangeLogElement
                               {
                                   ColumnName = Field.DisplayName,
                                   NewValue = string.IsNullOrEmpty(Label)? Value: Label,
                                   PropertyName = "Value"
                               }
                       };
        }

    }
}
