/*
 * A cost center with its name and number, plus its group's id, number and name stored flat on the
 * same object.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class CostCenterDto : ObjectWithIdDto
    {
        #region PROPERTIES
        public virtual string Name { get; set; }
        public virtual string No { get; set; }
        public virtual Guid CcGroupId { get; set; }
        public virtual string CcGroupNo { get; set; }
        public virtual string CcGroupName { get; set; }
        #endregion

        /// <summary>
        /// Returns Name, so string conversion and formatting show the center's name. The result is
        /// null while Name is unset.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
