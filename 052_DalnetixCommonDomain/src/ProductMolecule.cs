using System;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;


namespace Dalnetix.Common.Domain
{
    /// <summary>
    ///   ProductMolecule is a table for eriditp entities which connects molecule with product
    ///   ProductMolecule inherited from the 'BaseObject' type.
    /// </summary>
    [Serializable]
    public class ProductMolecule : BaseObject
    {
        #region Constructors
        public ProductMolecule()
        {
            BeTypeNumber = 604;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so BeTypeNumber 604 is set here too.
        /// </summary>
        public ProductMolecule(Guid id)
            : this()
        {
            Id = id;
        }
        #endregion

        #region Properties

        public virtual Product Product { get; set; }

        public virtual Molecule Molecule { get; set; }

        /// <summary>
        /// Mass and Volume default to 0 and their unit strings to null until set.
        /// </summary>
        public virtual decimal Mass { get; set; }

        public virtual string MassUnit { get; set; }

        public virtual decimal Volume { get; set; }

        public virtual string VolumeUnit { get; set; }

        #endregion
    }

}
