using System;
using System.Xml.Serialization;

using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// DramerexType class
    /// </summary>
    public class DramerexType : BusinessEntity
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public DramerexType()
            : base()
        {
             // Every constructor reaches this one, so BeTypeNumber is always set.
             this.BeTypeNumber = (int)BeTypes.DramerexType;
        }

		/// <summary>
		/// Chains to the default constructor so the type number is set too.
		/// </summary>
		public DramerexType(Guid id)
			: this()
        {
            this.Id = id;
        }

		/// <summary>
		/// Builds a full lookup value in one step, useful for static values searched by Key.
		/// </summary>
		public DramerexType(Guid id, String name, String key)
			: this()
        {
            this.Id = id;
			this.Name = name;
			this.Key = key;
        }

		/// <summary>
		/// Key for faster search by DramerexTypes - useful for static values
		/// </summary>
        public virtual string Key { get; set; }

		/// <summary>
		/// Name of the dramerex type - concrete definition of a DramerexTypeGroup
		/// </summary>
        public virtual string Name { get; set; }

		/// <summary>
		/// Sort order
		/// </summary>
        public virtual int Sorder { get; set; }

		/// <summary>
		/// Dramerex type group which contains this dramerex type
		/// </summary>
        public virtual DramerexTypeGroup DramerexTypeGroup { get; set; }
    }

}
