/*
 * Note subtype tied to a contract and a DramerexType state, which logs its plain text through
 * IChangeLogObject. Setting State also keeps the inherited RelObject1Type in step with the state's
 * BeTypeNumber.
 */
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.Contract.Domain
{
    public class ContractNote : Note, IChangeLogObject
    {
        /// <summary>
        /// Backing field, so the State setter can update RelObject1Type on every assignment.
        /// </summary>
        private DramerexType _state;

        #region IChangeLogObject Members

        public virtual Dao.Contract.Domain.ContractDomain Contract { get; set; }

        public virtual DramerexType State
        {
            get { return _state; }
            set
            {
                // A null state clears RelObject1Type to null; otherwise it takes the state's
                // BeTypeNumber, so after each assignment through this property the two match.
                RelObject1Type = (value != null) ? value.BeTypeNumber : null;
                _state = value;
            }
        }

        /// <summary>
        /// Updates and inserts log the same TextPlain entry, while deletes return null.
        /// </summary>
        public virtual List<ChangeLogElement> GetChangeLogs()
        {
            return new List<ChangeLogElement>
                       {
                           new ChangeLogElement
                               {
                                   ColumnName = "TEXTPLAIN_0070",
                                   NewValue = TextPlain,
                                   PropertyName = "Note"
                               }
                       };
        }

        public virtual List<ChangeLogElement> GetInsertLogs()
        {
            return new List<ChangeLogElement>
                       {
                           new ChangeLogElement
                               {
                                   ColumnName = "TEXTPLAIN_0070",
                                   NewValue = TextPlain,
                                   PropertyName = "Note"
                               }
                       };
        }

        public virtual List<ChangeLogElement> GetDeleteLogs()
        {
            return null;
        }

        #endregion
    }
}
