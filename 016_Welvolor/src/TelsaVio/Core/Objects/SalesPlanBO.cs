/*
 * Wraps one SalesPlanVO so it can be saved or deleted through the shared SalesPlanDO.Instance, and
 * also offers static save, lookup and listing methods that take plan values or filters directly.
 * The wrapped value starts as an empty SalesPlanVO. It is replaced by a non-null constructor
 * argument or by whatever the Values setter assigns, so instance save and delete act on whichever
 * object is current at call time.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using dalnetix.Client.Win.SharedStrings;

namespace TelsaVio.Core.Objects
{
    public class SalesPlanBO : IBusinessObject
    {
        //
        // Constructors
        //
        public SalesPlanBO()
        {
        }
        public SalesPlanBO(SalesPlanVO pVO)
        {
            // A null argument leaves the default empty plan in place, so _vo is never null right
            // after construction.
            if (pVO != null)
                _vo = pVO;
        }

        //
        // Fields
        //
        private SalesPlanVO _vo = new SalesPlanVO();

        //
        // Properties
        //
        public SalesPlanVO Values
        {
            get
            {
                return _vo;
            }
            // No null check here, so assigning null makes later instance save and delete pass null
            // to SalesPlanDO.
            set
            {
                _vo = value;
            }
        }

        /// <summary>
        /// Exposes the same object as Values, typed as IValueObject for IBusinessObject callers,
        /// with no setter.
        /// </summary>
        public IValueObject ValuesVO
        {
            get
            {
                return _vo;
            }
        }

        //
        // Methods
        //
        public bool save(UserVO pChangeUser)
        {
            return SalesPlanDO.Instance.save(_vo, pChangeUser);
        }

        public static bool save(SalesPlanVO pVO, UserVO pChangeUser)
        {
            return SalesPlanDO.Instance.save(pVO, pChangeUser);
        }

        /// <summary>
        /// Only reports whether a plan exists for the brand, geo unit and period ids; the found
        /// plan is discarded.
        /// </summary>
        public static bool find(Guid pBrand, Guid pGeoUnit, Guid pPeriod)
        {
            SalesPlanVO myPlan;
            return find(pBrand, pGeoUnit, pPeriod, out myPlan);
        }
        public static bool find(Guid pBrand, Guid pGeoUnit, Guid pPeriod, out SalesPlanVO pSalesPlan)
        {
            return SalesPlanDO.Instance.find(pBrand, pGeoUnit, pPeriod, out pSalesPlan);
        }

        public static List<SalesPlanVO> list(ProductBrandVO brand, GeoUnitVO district, UserVO user, PeriodVO period, DateTime? date)
        {
            return SalesPlanDO.Instance.list(brand, district, user, period, date);
        }

        public static List<SalesPlanVO> list()
        {
            // Passes null for every filter and for the date; how nulls narrow the query is up to
            // SalesPlanDO.list.
            return list(null, null, null, null, null);
        }

        public static List<SalesPlanVO> list(DateTime pDateFrom, DateTime pDateTo, welvolor.dalnetix.Core.Values.ProductGroupVO pGroup)
        {
            // Uses SalesPlanDO's separate date-range query, keyed by the two dates and a product
            // group rather than the brand/district/user filters.
            return SalesPlanDO.Instance.listForDateRange(pDateFrom, pDateTo, pGroup);
        }

        public bool delete(UserVO changeUser)
        {
            // Deletes the plan object currently held in _vo, so changes made through Values take
            // effect first.
            return SalesPlanDO.Instance.delete(_vo, changeUser);
        }

        public static List<SalesPlanAvailableDto> AvailablePlan(UserVO user)
        {
            return SalesPlanDO.Instance.AvailablePlan(user);
        }
    }
}
