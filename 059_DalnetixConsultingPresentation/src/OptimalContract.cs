/*
 * Computes recommended cover amounts for one person and product group and writes them as strings
 * into cofields found by UpItemKey. The constructor builds the item hierarchy and then fills it
 * from the shared RiskAndPensions data. It uses one of the up to three adult risk records, or
 * failing that the matching child record. Each amount is rounded up to a step when the person's
 * profile flag requires it, and written as "0" otherwise. IsVisible turns true once any cofield
 * receives a value.
 */
using System;
using System.Linq;
using TelsaVio.Core.Values.Finance.Contract;
using Dalnetix.Consulting.Business.RisksAndPensions;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Presentation.RisksAndPensions;
using ReactiveUI;


namespace Dalnetix.Consulting.Presentation
{
    public class OptimalContract : VirtualContract
    {

        /// <summary>
        /// The hierarchy is constructed before CalculateOptimalValues, which looks items up in
        /// CofieldList.
        /// </summary>
        public OptimalContract(HouseholdMember person, ProductGroup productGroup, Household household) : base(person, productGroup, household)
        {
            ConstructUpItemsHierarchy(null, null);
            CalculateOptimalValues();
        }

        /// <summary>
        /// Keys matched against cofield UpItemKey by SetValue and GetValue.
        /// </summary>
        public const string DEATH_ILLNESS = "DE_NEMOC";
        public const string DEATH_INJURY = "DE_URAZ";
        public const string DEATH_ACCIDENT = "DE_DOP_NEH";
        public const string DISABILITY_DEGREE = "DE_STUPEN_ID";
        public const string DISABILITY_ILLNES = "DE_NEMOC_ID";
        public const string DISABILITY_INJURY = "DE_URAZ_ID";
        public const string INABILITY_UPTO15D = "DE_PN15";
        public const string INABILITY_UPTO1M = "DE_PN1M";
        public const string INABILITY_UPTO2M = "DE_PN2M";
        public const string INABILITY_RISK_PREG = "DE_PNRT";
        public const string INJURY_PERMANENT = "DE_TN1";
        public const string INJURY_PERMANENT2 = "DE_TN2";
        public const string INJURY_DAILY_COMPENSATION = "DE_DO";
        public const string INJURY_BODY_DAMAGE = "DE_TP";
        public const string SERIOUS_DISEASE = "DE_VO";
        public const string HOSPITALIZATION = "DE_PBN";
        public const string CAPITAL = "DE_VYSLEDNY_KAPITAL";

        /// <summary>
        /// Rounding step for large amounts; daily and hospital amounts use steps of 10 and 100
        /// instead.
        /// </summary>
        private const int RoundValue = 10000; 

        /// <summary>
        /// Only the two product groups that support variants get values; any other group leaves
        /// every cofield untouched and IsVisible false.
        /// </summary>
        private void CalculateOptimalValues()
        {
            if ((ProductGroup.Name.ToLower() != "životní pojištění") &&
                ProductGroup.Name.ToLower() != "penze")
            {
                return;
            }

            Risk1 risk = null;
            Pension pension = null;

            // The first match wins: Risk1, then the first and then the second person of Risk2.
            // Risk1 and Risk2's first person both use Pension1.
            if (RiskAndPensions.Instance.Risk1.Person is not null && Person.Person.Id == RiskAndPensions.Instance.Risk1.Person.Id)
            {
                risk = RiskAndPensions.Instance.Risk1;
                pension = RiskAndPensions.Instance.Pension1;
            }
            else if (RiskAndPensions.Instance.Risk2.PersonRisk1.Person is not null && Person.Person.Id == RiskAndPensions.Instance.Risk2.PersonRisk1.Person.Id)
            {
                risk = RiskAndPensions.Instance.Risk2.PersonRisk1;
                pension = RiskAndPensions.Instance.Pension1;
            }
            else if (RiskAndPensions.Instance.Risk2.PersonRisk2.Person is not null && Person.Person.Id == RiskAndPensions.Instance.Risk2.PersonRisk2.Person.Id)
            {
                risk = RiskAndPensions.Instance.Risk2.PersonRisk2;
                pension = RiskAndPensions.Instance.Pension2;
            }



            if (risk is not null)
            {

                // The profile is refreshed before its flags are read, so the values follow the
                // current answers.
                risk.PersonWithProfile.Profile.RefreshProfile();

                SetValue(DEATH_ILLNESS, risk.LacksInCaseOfDeath, risk.PersonWithProfile.Profile.GetBool("RIZIKA_SMRT_NEMOC"), RoundValue);
                SetValue(DEATH_INJURY, risk.LacksInCaseOfDeath, risk.PersonWithProfile.Profile.GetBool("RIZIKA_SMRT_ÚRAZ"), RoundValue);
                SetValue(DEATH_ACCIDENT, risk.LacksInCaseOfDeath, risk.PersonWithProfile.Profile.GetBool("RIZIKA_SMRT_DOPRAVNI_NEHODA"), RoundValue);
                // The string overload writes the degree as is; it counts as present when the
                // profile string is not empty.
                SetValue(DISABILITY_DEGREE, risk.PersonWithProfile.Profile.GetString("RIZIKA_INVALIDITA_STUPEN"), (risk.PersonWithProfile.Profile.GetString("RIZIKA_INVALIDITA_STUPEN") != string.Empty));
                SetValue(DISABILITY_ILLNES, risk.LacksYearlyTillPension, risk.PersonWithProfile.Profile.GetBool("RIZIKA_INVALIDITA_NEMOC"), RoundValue);
                SetValue(DISABILITY_INJURY, risk.LacksYearlyTillPension, risk.PersonWithProfile.Profile.GetBool("RIZIKA_INVALIDITA_URAZ"), RoundValue);
                SetValue(INABILITY_UPTO15D, risk.LacksDaily, risk.PersonWithProfile.Profile.GetBool("RIZIKA_PRACNESCH_3TYDEN"), 10);
                SetValue(INABILITY_UPTO1M, risk.LacksDaily, risk.PersonWithProfile.Profile.GetBool("RIZIKA_PRACNESCH_1MESIC"), 10);
                SetValue(INABILITY_UPTO2M, risk.LacksDaily, risk.PersonWithProfile.Profile.GetBool("RIZIKA_PRACNESCH_2MESIC"), 10);
                SetValue(INABILITY_RISK_PREG, risk.LacksDaily, risk.PersonWithProfile.Profile.GetBool("RIZIKA_PRACNESCH_RIZIKTEHU"), 10);
                // Permanent injury is the larger of the minimum constant and LacksYearly2
                // multiplied by the years constant.
                SetValue(INJURY_PERMANENT, Math.Max(CalculationConstants.Instance.GetConstant("MINIMUM_PERMANENT_INJURY"), (risk.LacksYearly2 * CalculationConstants.Instance.GetConstant("YEARS_PERMANENT_INJURY"))), risk.PersonWithProfile.Profile.GetBool("RIZIKA_URAZ_TRVALE_NASLEDKY"), 10);
                SetValue(INJURY_DAILY_COMPENSATION, Math.Max(risk.LacksDaily, CalculationConstants.Instance.GetConstant("MINIMUM_DAILY_COMPENSATION")), risk.PersonWithProfile.Profile.GetBool("RIZIKA_URAZ_DROBNY_URAZ") || risk.PersonWithProfile.Profile.GetBool("RIZIKA_URAZ_DELSI_DOBA_LECENI"), 10);
                // Body damage is the daily compensation, at least the minimum, times the
                // multiplier. It and daily compensation apply when either the minor-injury or the
                // long-treatment flag is set.
                SetValue(INJURY_BODY_DAMAGE, Math.Max(risk.LacksDaily, CalculationConstants.Instance.GetConstant("MINIMUM_DAILY_COMPENSATION")) * CalculationConstants.Instance.GetConstant("BODY_DAMAGE_MULTIPLIER"), risk.PersonWithProfile.Profile.GetBool("RIZIKA_URAZ_DROBNY_URAZ") || risk.PersonWithProfile.Profile.GetBool("RIZIKA_URAZ_DELSI_DOBA_LECENI"), 10);
                SetValue(SERIOUS_DISEASE, risk.LacksYearly2, risk.PersonWithProfile.Profile.GetBool("RIZIKA_VAZNA_ONEMOCNENI"), RoundValue);
                SetValue(HOSPITALIZATION, risk.LacksIncludingHospitalization, risk.PersonWithProfile.Profile.GetBool("RIZIKA_POBYT_V_NEMOCNICI"), 100);
                // Capital is always required.
                SetValue(CAPITAL, pension.LacksPension, true, RoundValue);

                // Returning here skips the child lookup once an adult matched.
                return;
            }

            // Reached only when no adult matched. The first child with the same id sets just five
            // injury, disease and hospital items; death, disability, incapacity and capital stay
            // as constructed.
            foreach (var child in RiskAndPensions.Instance.RiskChildren)
            {

                if (child.Person.Id != Person.Person.Id)
                {
                    continue;
                }

                child.PersonWithProfile.Profile.RefreshProfile();

                SetValue(INJURY_PERMANENT, child.PermanentImpairment, child.PersonWithProfile.Profile.GetBool("RIZIKA_URAZ_TRVALE_NASLEDKY"), 10);
                SetValue(INJURY_DAILY_COMPENSATION, child.DailyCompensation, child.PersonWithProfile.Profile.GetBool("RIZIKA_URAZ_DROBNY_URAZ") || child.PersonWithProfile.Profile.GetBool("RIZIKA_URAZ_DELSI_DOBA_LECENI"), 10);
                SetValue(INJURY_BODY_DAMAGE, child.PhysicalDamage, child.PersonWithProfile.Profile.GetBool("RIZIKA_URAZ_DROBNY_URAZ") || child.PersonWithProfile.Profile.GetBool("RIZIKA_URAZ_DELSI_DOBA_LECENI"), 10);
                SetValue(SERIOUS_DISEASE, child.SeriousDiseases, child.PersonWithProfile.Profile.GetBool("RIZIKA_VAZNA_ONEMOCNENI"), RoundValue);
                SetValue(HOSPITALIZATION, child.DailyHospitalizationCompensation, child.PersonWithProfile.Profile.GetBool("RIZIKA_POBYT_V_NEMOCNICI"), 100);
                return;
            }
        }

        /// <summary>
        /// Writes to the first cofield with the key; a missing key changes nothing, not even
        /// IsVisible.
        /// </summary>
        private void SetValue(string itemKey, string value, bool isRequired)
        {
            var cofield = CofieldList!.Where(c => c.UpItemKey == itemKey).FirstOrDefault();
            if (cofield is not null)
            {
                cofield.Value = value;
                if (!IsVisible) IsVisible = true;
            }
        }

        /// <summary>
        /// Rounds up to a multiple of round through decimal. For example, 123456 with 10000 gives
        /// ceiling of 12.3456, which is 13, so 130000; with round 10, -15 becomes -10. A value that
        /// is not required becomes "0", and casting NaN or infinity to decimal throws
        /// OverflowException.
        /// </summary>
        private void SetValue(string itemKey, double value, bool isRequired, int round = 10000)
        {
            var cofield = CofieldList!.Where(c => c.UpItemKey == itemKey).FirstOrDefault();
            if (cofield is not null)
            {
                cofield.Value = isRequired ? ((double)decimal.Multiply(decimal.Ceiling(decimal.Divide((decimal)value, round)), round)).ToString() : "0";
                // Any written cofield, including "0", makes the contract visible.
                if (!IsVisible) IsVisible = true;

            }
        }

        /// <summary>
        /// Returns the cofield's value truncated to int, so 129999.9 gives 129999. It returns 0
        /// when the key is missing or the value is null.
        /// </summary>
        public int GetValue(string itemKey)
        {
            var cofield = CofieldList!.Where(c => c.UpItemKey == itemKey).FirstOrDefault();
            if (cofield is not null)
            {
                if (cofield.DoubleValue == null) return 0;

                return (int)(cofield.DoubleValue ?? 0);
            }
            return 0;
        }

        bool isVisible;

        /// <summary>
        /// Starts false and is only ever set true by SetValue in this class.
        /// </summary>
        public bool IsVisible { get { return isVisible; } set { if (isVisible == value) return; isVisible = value; this.RaisePropertyChanged(nameof(IsVisible)); } }
    }
}
