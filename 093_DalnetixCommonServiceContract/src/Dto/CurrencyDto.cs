/*
 * A currency with name, abbreviation and code, plus an optional period bounded by nullable
 * PrimaryFrom and PrimaryTo.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class CurrencyDto : ObjectWithIdDto
    {
        #region PROPERTIES

        public virtual string Name { get; set; }
        public virtual string Abbrev { get; set; }
        public virtual string Code { get; set; }
        public virtual DateTime? PrimaryFrom { get; set; }
        public virtual DateTime? PrimaryTo { get; set; }
        #endregion

        /// <summary>
        /// Returns Code rather than Name, so a currency turned into a string shows its code. The
        /// result is null while Code is unset.
        /// </summary>
        public override string ToString()
        {
            return this.Code;
        }
    }
}
