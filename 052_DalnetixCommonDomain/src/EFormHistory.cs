/*
 * Records one column change: who and when, a numeric change type, and old and new values as
 * strings.
 */
using System;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Seznam platnych LOV -> odstraneny
    /// </summary>
    [Serializable]
    public class EFormHistory : BaseObject
    {
        /// <summary>
        /// This Id hides the inherited one; code holding a BaseObject reference sees the base
        /// property instead.
        /// </summary>
        public virtual System.Guid Id { get; set; }
        public virtual string ChangeUser { get; set; }
        public virtual DateTime ChangeDate { get; set; }
        public virtual int ChangeType { get; set; }
        public virtual string ColumnName { get; set; }
        public virtual string ValueOld { get; set; }
        public virtual string ValueNew { get; set; }

        #region Constructors
        public EFormHistory() { }
        #endregion
    }
}
