using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Poznámka instituce.
    /// </summary>
    [Serializable]
    public class InstitutionNote : Note
    {
        /// <summary>
        /// Vztah k instituci
        /// </summary>
        public virtual Institution Institution { get; set; }

        /// <summary>
        /// Result
        /// </summary>
        private StdQnrResult m_result;
        /// <summary>
        ///  Quesitonaire Result
        /// </summary>
        public virtual StdQnrResult Result { get { return m_result; } set { RelObject1Type = value?.BeTypeNumber; m_result = value; } }

        #region Constructors

        /// <summary>
        /// The Result setter sets RelObject1Type from the result's BeTypeNumber, or to null when
        /// given null.
        /// </summary>
        public InstitutionNote() { }
        #endregion

    }
}
