/*
 * Describes a manufacturer with a name, an address and two note-like strings. It offers two ways
 * to copy an instance. Clone(bool) builds a fresh object and carries the Id over only on request.
 * Parameterless Clone, which meets System.ICloneable, makes a shallow memberwise copy that always
 * keeps the Id and every other field, including inherited ones that Clone(bool) does not set.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
using ICloneable = System.ICloneable;

#nullable disable
namespace Welvolor.Dalnetix.AdminTool.VO.SalesData
{
    /// <summary>
    /// Value object for ManufacturerVO.
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Manufacturer")]
    public class ManufacturerVO : BEVO, ICloneable
    {
        #region Constructor, Clone

        /// <summary>
        /// Initializes a new instance of the ManufacturerVO class.
        /// </summary>
        public ManufacturerVO()
        {
            // Assigns through the redeclared Id property, which stores into base.Id, so the new
            // random Guid lands on the inherited identity.
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Initializes a new instance of the ManufacturerVO class.
        /// </summary>
        public ManufacturerVO(Guid Id)
        {
            // The parameter shares the property's name, so this.Id is needed to reach the property
            // rather than the parameter.
            this.Id = Id;
        }

        /// <summary>Id</summary> 
        [Synchronization]
        public new Guid Id { get { return base.Id; } set { base.Id = value; } }

        /// <summary>Name</summary> 
        [Synchronization]
        public string Name { get; set; }

        /// <summary>Address_street</summary> 
        [Synchronization]
        public string Street { get; set; }

        /// <summary>Address_zip</summary> 
        [Synchronization]
        public string Zip { get; set; }

        /// <summary>Address_city</summary> 
        [Synchronization]
        public string City { get; set; }

        /// <summary>Comment_1_VO</summary> 
        [Synchronization]
        public string Note { get; set; }

        /// <summary>Comment_2_VO</summary> 
        [Synchronization]
        public string Idno1 { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>AtVO clone</returns>
        public override AtVO Clone(bool cloneIdentifier)
        {
            // Only the six declared data properties are copied; anything inherited apart from Id
            // keeps the constructor's defaults.
            ManufacturerVO clone = new ManufacturerVO();
            if (cloneIdentifier)
                clone.Id = Id;
            clone.Name = Name;
            clone.Street = Street;
            clone.Zip = Zip;
            clone.City = City;
            clone.Note = Note;
            clone.Idno1 = Idno1;

            return clone;
        }

        /// <summary>
        /// Returns object, as ICloneable requires, so callers must cast to ManufacturerVO.
        /// </summary>
        public object Clone()
        {
            // A shallow copy: the Id is always kept and reference-typed fields are shared, which
            // is harmless here because all declared properties are strings or Guids.
            return MemberwiseClone();
        }

        #endregion
    }
}
