using Dalnetix.Core.Domain;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Change log header object
    /// </summary>
    [Serializable]
    public class ChangeLog : BaseObject
    {
        /// <summary>
        /// Data of change log assignment by table id ChangeLogTable.TableId
        /// </summary>

        public virtual int TableId { get; set; }

        /// <summary>
        /// Id of record changed
        /// </summary>
        public virtual Guid RecordId { get; set; }

        /// <summary>
        /// Change log Action type Inser/Update/Delete
        /// </summary>
        public virtual int ChangeType { get; set; }

        /// <summary>
        /// Change action type list
        /// </summary>
        public virtual List<ChangeLogColumn> ChangeLogColumns { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ChangeLog()
        {
            // Stamps the ChangeLog type number; ChangeLogColumns is not created here and stays
            // null until assigned.
            BeTypeNumber = (int)BeTypes.ChangeLog;
        }
    }
}
