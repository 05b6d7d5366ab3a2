using System;
using Dalnetix.Core.Dao;

namespace Dalnetix.TransferOrder.Common
{

    /// <summary>
    /// Doc Type configuration 
    /// </summary>
    public class FSMConfig {
        /// <summary>
        /// Spocitat slevy 
        /// </summary>
        public bool CalculateBestRatio { get; set; }

        /// <summary>
        /// Ukladat vypoctene slevy do DB
        /// </summary>
        public bool SaveCalculatedDiscount { get; set; }

        private Guid m_id = Guid.Empty;

        /// <summary>
        /// ID of the FSMType
        /// </summary>
        [IdKeyProperty]
        public virtual Guid Id
        {
            get
            {
                return m_id;
            }
            set { m_id = value; }
        }

        /// <summary>
        /// Equality and hashing use only Id, so two configs with the same document type are treated
        /// as one.
        /// </summary>
        public override bool Equals(object obj) {
            var fc = obj as FSMConfig;
            if (fc != null) {
                return Id == fc.Id ? true : false;
            }
            return false;
        }

        public override int GetHashCode() {
            return Id.GetHashCode();
        }
    }

}
