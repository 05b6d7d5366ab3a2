/*
 * Holds a sales plan value for a plan type, period and product group: a cost with its currency and
 * an amount. Through the setters it keeps at most one non-empty target at a time, either a geo
 * unit, a user or an institution. Setting any of GeoUnitId, UserId or InstitutionID to a non-empty
 * Guid clears the other two, so the last non-empty one set wins. Clone(bool) and SetValue copy
 * through those setters, while the ICloneable Clone copies the fields directly.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.SalesData
{
    /// <summary>
    /// SalesPlanVO
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    [EntityLocalizableKey("Sales Plan")]
    public class SalesPlanVO : BEVO, ICloneable
    {
        /// <summary>
        /// Backing fields for the three targets. Each setter clears the other two fields directly,
        /// so clearing one target does not run the other setters.
        /// </summary>
        [Synchronization]
        private Guid? geoUnitId;
        private Guid? userId;
        [Synchronization]
        private Guid? institutionID;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public SalesPlanVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SalesPlanVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Geschäftsstelle
        /// </summary>
        [Synchronization]
        public Guid? GeoUnitId
        {
            get
            {
                return geoUnitId;
            }
            set
            {
                geoUnitId = value;
                // Null and Guid.Empty clear nothing, so setting GeoUnitId to Guid.Empty leaves a
                // user or institution in place.
                if (value != null && value != Guid.Empty)
                {
                    userId = null;
                    institutionID = null;
                }
            }
        }

        /// <summary>
        /// Planwert Kosten
        /// </summary>
        [Synchronization]
        public decimal? Cost { get; set; }

        /// <summary>
        /// Währung des zugewiesenen Planwert
        /// z.B. EUR
        /// </summary>
        [Synchronization]
        public string Currency { get; set; }

        /// <summary>
        /// Planwert in Menge z.B. 5000 Stk.
        /// </summary>
        [Synchronization]
        public int? Amount { get; set; }

        /// <summary>
        /// Userof. einem planwert.
        /// </summary>
        [Synchronization]
        public Guid? UserId
        {
            get { return userId; }
            set
            {
                userId = value;
                // Same rule as GeoUnitId: a non-empty user replaces any geo unit or institution.
                if (value != null && value != Guid.Empty)
                {
                    geoUnitId = null;
                    institutionID = null;
                }
            }
        }

        /// <summary>
        /// Planwert Typ z.B. Produkt- bzw. Umsatzplanung
        /// </summary>
        [Synchronization]
        public Guid? PlanTypeId { get; set; }

        /// <summary>
        /// Zeitabschnitt
        /// </summary>
        [Synchronization]
        public Guid? PeriodId { get; set; }

        /// <summary>
        /// Produktgruppe
        /// </summary>
        [Synchronization]
        public Guid? ProductGroupId { get; set; }

        /// <summary>
        /// Kostentyp e.g. Planwert-A, Planwert-B etc.
        /// </summary>
        [Synchronization]
        public string Type { get; set; }

        /// <summary>
        /// Institution
        /// </summary>
        public Guid? InstitutionID
        {
            get
            {
                return institutionID;
            }
            set
            {
                institutionID = value;
                if (value != null && value != Guid.Empty)
                {
                    geoUnitId = null;
                    userId = null;
                }
            }
        }

        /// <summary>
        /// Clone
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            // Without pCloneId the copy keeps the fresh Id from its constructor.
            SalesPlanVO planwert = new SalesPlanVO();
            if (pCloneId)
            {
                planwert.Id = Id;
            }
            planwert.PlanTypeId = PlanTypeId;
            // The targets are set in the order geo unit, user, institution, each through its
            // setter. Example: if the source has GeoUnitId Guid.Empty and UserId X, the copy first
            // gets Guid.Empty, then setting X clears it to null, so the copy ends with GeoUnitId
            // null and UserId X.
            planwert.GeoUnitId = GeoUnitId;
            planwert.Cost = Cost;
            planwert.Currency = Currency;
            planwert.Amount = Amount;
            planwert.UserId = UserId;
            planwert.PeriodId = PeriodId;
            planwert.ProductGroupId = ProductGroupId;
            planwert.InstitutionID = InstitutionID;

            return planwert;
        }

        /// <summary>
        /// Set value geht auch mit null
        /// </summary>
        /// <param name="Plan"></param>
        public void SetValue(SalesPlanVO Plan)
        {
            // Overwrites every listed value, the Id included, through the same setters and in the
            // same order as Clone, so the same target rule applies.
            this.Id = Plan.Id;
            this.PlanTypeId = Plan.PlanTypeId;
            this.GeoUnitId = Plan.GeoUnitId;
            this.Cost = Plan.Cost;
            this.Currency = Plan.Currency;
            this.Amount = Plan.Amount;
            this.UserId = Plan.UserId;
            this.PeriodId = Plan.PeriodId;
            this.ProductGroupId = Plan.ProductGroupId;
            this.InstitutionID = Plan.InstitutionID;
        }
        public object Clone()
        {
            // MemberwiseClone copies the backing fields without running the setters, so the
            // targets come across exactly as stored, Guid.Empty included.
            return this.MemberwiseClone();
        }
    }
}
