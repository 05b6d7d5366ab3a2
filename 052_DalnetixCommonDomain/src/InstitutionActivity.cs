using System;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Service.Contract;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Aktivita instituce.
    /// </summary>
    [Serializable]
    public class InstitutionActivity : Activity
    {
        /// <summary>
        /// Backing field, so the Address setter can keep Relbe1Type in step with the value.
        /// </summary>
        private Address m_address;
        /// <summary>
        /// Konstruktor
        /// </summary>
        public InstitutionActivity() { RefObjectType = new Institution().BeTypeNumber; }

        /// <summary>
        /// Spojení na instituci.
        /// </summary>
        public virtual Institution Institution { get; set; }

        /// <summary>
        /// Adresa místa provedení akce
        /// </summary>
        public virtual Address Address { get { return m_address; } set { if (value != null) Relbe1Type = value.BeTypeNumber; else Relbe1Type = null; m_address = value; } }

        /// <summary>
        /// Typ id prvního připojeného relačního objektu - activity.relobject1
        /// </summary>
        public virtual int? Relbe1Type { get; set; }
    }
}
