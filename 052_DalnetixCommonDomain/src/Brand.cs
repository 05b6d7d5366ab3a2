using System;
using Dalnetix.Core.Domain;
using System.Collections.Generic;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Brand class
    /// </summary>
	[Serializable]
    public class Brand : BaseObject
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public Brand()
        {
            // Stamps the Brand type number and starts with an empty product list.
            BeTypeNumber = (int)BeTypes.Brand;
            this.Products = new List<Product>();
        }

		/// <summary>
		/// $(OBSOLETED)NbsCode
		/// </summary>
        public virtual string Idno1 { get; set; }

		/// <summary>
		/// Idno2
		/// </summary>
        public virtual string Idno2 { get; set; }

		/// <summary>
		/// Idno3
		/// </summary>
        public virtual string Idno3 { get; set; }

		/// <summary>
		/// Name of the brand
		/// </summary>
        public virtual string Name { get; set; }

		/// <summary>
		/// Number
		/// </summary>
        public virtual string No { get; set; }

		/// <summary>
		/// Brand type
		/// </summary>
        public virtual DramerexType BrandType { get; set; }

		/// <summary>
		/// Products
		/// </summary>
        public virtual IList<Product> Products { get; set; }

		/// <summary>
		/// Id of the manufacturer
		/// </summary>
		public virtual Guid? ManufacturerId
		{
			// Derived from the Manufacturer reference; a null manufacturer gives a null id.
			get
			{
			    return Manufacturer == null ? null : Manufacturer.Id;
			}
			// Setting an id replaces Manufacturer with a new instance holding only that id, and
			// null clears it; other manufacturer data is not loaded.
			set { Manufacturer = value == null ? null : new Manufacturer(value.Value) ; }
		}

		/// <summary>
		/// Manufacturer
		/// </summary>
        public virtual Manufacturer Manufacturer { get; set; }

		/// <summary>
		/// Id of the molecule
		/// </summary>
        public virtual Molecule Molecule { get; set; }

    }
}
