using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Aktiovita instituce
    /// </summary>
    [Serializable]
    public class InstitutionActivityTarget : ActivityTarget
    {
        /// <summary>
        /// Vztah k aktivitě.
        /// </summary>
        public virtual Institution Institution { get; set; }

        #region Constructors

        /// <summary>
        /// The target type is left to ActivityTarget. Only the Institution link is added here.
        /// </summary>
        public InstitutionActivityTarget() { }

        #endregion

    }
}
