using System;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;


namespace Dalnetix.Common.Domain
{
    /// <summary>
    ///   ProductGroupSpecialization is a n:m table for eriditp entities which specialization and product group.
    ///   ProductGroupSpecialization inherited from the 'BaseObject' type.
    /// </summary>
    [Serializable]
    public class ProductGroupSpecialization : BaseObject
    {
        #region Constructors
        public ProductGroupSpecialization()
        {
            BeTypeNumber = 609;
        }

        /// <summary>
        /// Sets only Id; 609 comes only from the parameterless constructor.
        /// </summary>
        public ProductGroupSpecialization(Guid id)
        {
            Id = id;
        }
        #endregion

        #region Properties

        public virtual ProductGroup ProductGroup { get; set; }

        /// <summary>
        /// One row per link between a product group and a specialization.
        /// </summary>
        public virtual Specialization Specialization { get; set; }

        #endregion
    }
}
