/*
 * Groups a client's risk-cover choices. RisksModel owns one each of the death, invalidity,
 * working-inability, injury, other and health sub-models, all created in its constructor, plus
 * numeric fields held as double or int. The sub-models are mostly boolean flags; InvalidityModel
 * also translates its integer Rate to and from a display string, and HealthStatus starts its text
 * fields empty.
 */
namespace WebClient.Mobile.Models.Consulting
{
    public class RisksModel
    {
        /// <summary>
        /// Creating every sub-model here lets callers set nested values such as Death.Illness on a
        /// new object without a null check.
        /// </summary>
        public RisksModel()
        {
            Death = new DeathModel();
            Injury = new InjuryModel();
            Invalidity = new InvalidityModel();
            Other = new OtherModel();
            WorkingInability = new WorkingInabilityModel();
            HealthStatus = new HealthStatus();
        }

        public DeathModel Death { get; set; }
        public InvalidityModel Invalidity { get; set; }
        public WorkingInabilityModel WorkingInability { get; set; }
        public InjuryModel Injury { get; set; }
        public OtherModel Other { get; set; }
        public HealthStatus HealthStatus { get; set; }
        /// <summary>
        /// These numbers are stored values only; RisksModel derives none of them from the others.
        /// </summary>
        public double IncomeNum { get; set; }
        public double ExpensesNum { get; set; }
        public double ProvidedIncomeNum { get; set; }
        public double MissNum { get; set; }
        public double OrphansNum { get; set; }
        public double InvalidNum { get; set; }

        public double MissMonthNum { get; set; }
        public double MissYearNum { get; set; }
        public double IncapacityNum { get; set; }
        public double MissPerDayNum { get; set; }
        public double IncludeHosNum { get; set; }
        public double MpyNum { get; set; }
        public bool IncludeRentIncome { get; set; }
        public int MissForNumYears { get; set; }

        public int InvalidityDegreeNum { get; set; }


    }

    public class DeathModel
    {
        public bool Illness { get; set; }
        public bool Injury { get; set; }
        public bool CarAccident { get; set; }
    }

    public class InvalidityModel
    {

        public int Rate { get; set; }
        public string RateValue
        {
            // Rate 1 gives "1. st, 2. st, 3. st", 2 gives "2. st, 3. st" and 3 gives "3. st"; any
            // other Rate, including the default 0, gives an empty string.
            get
            {
                if (Rate == 1) return "1. st, 2. st, 3. st";
                if (Rate == 2) return "2. st, 3. st";
                if (Rate == 3) return "3. st";
                return "";
            }
            set
            {
                // Only those three exact strings change Rate. Any other value, including "" or
                // null, leaves Rate unchanged, so assigning the getter's "" does not reset a
                // nonzero Rate.
                if (value == "1. st, 2. st, 3. st") Rate = 1;
                if (value == "2. st, 3. st") Rate = 2;
                if (value == "3. st") Rate = 3;
            }
        }
        public bool Illness { get; set; }
        public bool Injury { get; set; }
        public bool Compensation { get; set; }
    }

    public class WorkingInabilityModel
    {
        public bool FifteenDays { get; set; }
        public bool OneMonths { get; set; }
        public bool TwoMonths { get; set; }
        public bool RiskPregnancy { get; set; }
        public bool MentalProblems { get; set; }
        public bool BackPain { get; set; }
    }

    public class InjuryModel
    {
        public bool Tnd { get; set; }
        public bool SmallInjury { get; set; }
        public bool MoreTimeHosp { get; set; }
    }

    public class OtherModel
    {
        public bool Illness { get; set; }
        public bool Hospital { get; set; }
    }

    public class HealthStatus
    {
        /// <summary>
        /// Starts all seven text fields as empty strings, while Height, Weight and Smoker keep
        /// their zero and false defaults.
        /// </summary>
        public HealthStatus()
        {
            Note = string.Empty;
            Doctor = string.Empty;
            Doctor2 = string.Empty;
            WasSeriouslyIll = string.Empty;
            UndergoneExamination = string.Empty;
            WasHealingSeriousIllnesses = string.Empty;
            UnderWatch = string.Empty;
        }
        public int Height { get; set; }
        public int Weight { get; set; }
        public bool Smoker { get; set; }
        public string UnderWatch { get; set; }
        public string WasSeriouslyIll { get; set; }
        public string UndergoneExamination { get; set; }
        public string WasHealingSeriousIllnesses { get; set; }
        public string Note { get; set; }
        public string Doctor { get; set; }
        public string Doctor2 { get; set; }
    }
}
