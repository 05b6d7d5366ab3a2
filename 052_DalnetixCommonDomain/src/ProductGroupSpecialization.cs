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
        /// Chains to the parameterless constructor, so BeTypeNumber 609 is set here too.
        /// </summary>
        public ProductGroupSpecialization(Guid id)
            : this()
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
