/*
 * Value object for a distributor: its institution, name, key, an int SalesDataId, an optional
 * parent distributor of the same type, a DistributorTypeVO, three from/to date pairs and nine Idno
 * strings.
 */
using System;
using System.Linq.Expressions;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class DistributorVO : BaseVO
    {
        public InstitutionVO Institution { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        public int SalesDataId { get; set; }

        private DistributorVO _parent;
        /// <summary>
        /// Parent has the same type, so distributors can be chained upward through it.
        /// </summary>
        public DistributorVO Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        private DistributorTypeVO _distributorType;
        public DistributorTypeVO DistributorType
        {
            get { return _distributorType; }
            set { _distributorType = value; }
        }

        /// <summary>
        /// The date fields are non-nullable DateTime, so an unset one holds DateTime.MinValue.
        /// </summary>
        public DateTime TOValidFrom { get; set; }
        public DateTime TOValidTo { get; set; }
        public DateTime SDValidFrom { get; set; }
        public DateTime SDValidTo { get; set; }
        public DateTime TenderValidFrom { get; set; }
        public DateTime TenderValidTo { get; set; }
        public string Idno1 { get; set; }
        public string Idno2 { get; set; }
        public string Idno3 { get; set; }
        public string Idno4 { get; set; }
        public string Idno5 { get; set; }
        public string Idno6 { get; set; }
        public string Idno7 { get; set; }
        public string Idno8 { get; set; }
        public string Idno9 { get; set; }

        public DistributorVO()
        {
        }

        public DistributorVO(Guid id) : base(id)
        {
        }
    }
}
