/*
 * Target of a warehouse transaction, which may be a warehouse, a person, an institution or an
 * activity, each held in its own property. Target reads them in that order and returns the first
 * non-null one.
 */
using System;
using System.Xml.Serialization;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Core.Values.Warehouse
{
    public class WhTransactionTargetVO : BaseVO
    {
        public WhTransactionTargetVO() { }
        public WhTransactionTargetVO(Guid id) : base(id) { }

        public override string SyncName { get { return "WhTransactionTarget"; } }
        public WarehouseTransactionVO Transaction { get; set; }
        public WarehouseVO Warehouse { get; set; }
        public PersonVO Person { get; set; }
        public InstitutionVO Institution { get; set; }
        public ActivityVO Activity { get; set; }

        [XmlIgnore()]
        public IValueObject Target
        {
            get
            {
                IValueObject retObj = Warehouse;
                return retObj ?? ((IValueObject)Person ?? ((IValueObject)Institution ?? Activity));
            }

            // Each slot takes the value only if it is of that slot's type, and the rest become
            // null, so assigning null or an unrelated object clears all four.
            set
            {
                Warehouse = value as WarehouseVO;
                Person = value as PersonVO;
                Institution = value as InstitutionVO;
                Activity = value as ActivityVO;
            }
        }
    }
}
