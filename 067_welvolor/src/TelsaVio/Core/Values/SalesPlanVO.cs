/*
 * Holds one sales plan record as plain settable properties linking geography, product group,
 * period, institution, plan type and user. Cost and Amount are nullable, so an unset value stays
 * distinct from zero, and State carries the record's VOStates value for IStateVO.
 */
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Values
{
    public class SalesPlanVO : BaseVO, IStateVO
    {
        private VOStates _state;

        public SalesPlanVO()
        {
        }

        public SalesPlanVO(Guid pId)
        {
            Id = pId;
        }

        public GeoUnitVO GeoUnit { get; set; }

        public ProductGroupVO ProductGroup { get; set; }

        public decimal? Cost { get; set; }

        public PeriodVO Period { get; set; }

        public string Currency { get; set; }

        public int? Amount { get; set; }

        public InstitutionVO Institution { get; set; }

        public TypeVO PlanType { get; set; }

        public string SalesType { get; set; }

        public UserVO User { get; set; }

        public VOStates State
        {
            get
            {
                return _state;
            }

            set
            {
                _state = value;
            }
        }
    }
}
