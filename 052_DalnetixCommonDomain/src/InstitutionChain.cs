/*
 * Pairs two Institution records through BeRelation, with Chain on one side and ChainMember on the
 * other; the constructor sets no BeTypeNumber.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Spojení skupin s řetězci
    /// </summary>
    [Serializable]
    public class InstitutionChain : BeRelation
    {
        #region Constructors

        public InstitutionChain() {
        }
        #endregion

        public virtual Institution Chain { get; set; }

        public virtual Institution ChainMember { get; set; }
    }
}
