using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// BeRelation class
    /// </summary>
	[Serializable]
    public class BeRelation : BaseObject
    {
		/// <summary>
		///Default constructor
		/// </summary>
        public BeRelation()
        {
            // Stamps the BeRelation type number; IdA and IdB hold plain ids, so either side can be
            // any entity type.
            BeTypeNumber = (int) BeTypes.BeRelation;
        }

		/// <summary>
		/// First id of the relation
		/// </summary>
        public virtual Guid IdA { get; set; }

		/// <summary>
		/// Second id of the relation
		/// </summary>
        public virtual Guid IdB { get; set; }

		/// <summary>
		/// $(ENUM:BeRelationEnum)Type of the relation
		/// </summary>
        public virtual RelationType RelType { get; set; }

		/// <summary>
		/// Sort order
		/// </summary>
        public virtual int Sorder { get; set; }

		/// <summary>
		/// Primary id
		/// </summary>
        public virtual int Primary { get; set; }
    }

}
