/*
 * Collects a consulting client's personal, income, contact and risk data. The constructor creates
 * each nested model and the Hobby list, and sets Profesion and Education to empty strings; the
 * titles, names and Recommendations start null. Operator packs the three operator flags into one
 * pipe-separated string and unpacks such a string back into the flags.
 */
using System.Text;
using Dalnetix.Core.Dto;

namespace WebClient.Mobile.Models.Consulting
{
    public class PersonModel : ISupportsLogging
    {
        public PersonModel()
        {
            Risks = new RisksModel();
            ChildSupport = new ChildSupportModel();
            Contact = new ContactModel();
            Retirement = new RetirementModel();
            Profesion = string.Empty;
            Education = string.Empty;
            Hobby = new List<string>();
            InvestmentQuestionnaire = new InvestmentQuestionnaireModel();
        }

        public Guid Id { get; set; }
        public DateTime BirthDate { get; set; }
        public string Education { get; set; }
        public string TitleBefore { get; set; }
        public string TitleAfter { get; set; }
        public string FirstName { get; set; }
        public string SecondName { get; set; }
        public string Nationality { get; set; }
        public string Gender { get; set; }
        public List<string> Hobby { get; set; }
        public bool IsChild { get; set; }
        public bool IsEmployee { get; set; }
        public bool IsOsvc { get; set; }
        public bool IsPayInsurence { get; set; }
        public decimal MainMonthInc { get; set; }
        public decimal MaternityLeaveInc { get; set; }
        public decimal OtherMonthInc { get; set; }
        public decimal SecondaryMonthInc { get; set; }
        public decimal NumOfCh { get; set; }
        public decimal RentInc { get; set; }
        public bool Otwo { get; set; }
        public bool Tmobile { get; set; }
        public bool Vodafone { get; set; }
        public string Profesion { get; set; }
        public bool RegistredSport { get; set; }
        public RisksModel Risks { get; set; }
        public ChildSupportModel ChildSupport { get; set; }
        public ContactModel Contact { get; set; }
        public bool UseCar { get; set; }
        public decimal CarInsuranceValue { get; set; }
        public List<RecommendationModel> Recommendations { get; set; }
        public InvestmentQuestionnaireModel InvestmentQuestionnaire { get; set; }
        public string Operator
        {
            get
            {
                // Appends a name plus "|" for each set flag in the fixed order O2, T-mobile,
                // Vodafone, then trims the trailing pipe. For example, Otwo and Vodafone set gives
                // "O2|Vodafone", and no flag set gives an empty string.
                var w = new StringBuilder();
                if (Otwo) w.Append("O2|");
                if (Tmobile) w.Append("T-mobile|");
                if (Vodafone) w.Append("Vodafone|");
                return w.ToString().TrimEnd('|');
            }
            set
            {
                // Null counts as empty and clears all three flags. Matching uses substring
                // Contains, so order and separators do not matter and "Vodafone|O2" sets the same
                // flags as "O2|Vodafone". The match is case-sensitive, so "t-mobile" sets nothing.
                if (value == null) value = string.Empty;

                Otwo = value.Contains("O2");
                Tmobile = value.Contains("T-mobile");
                Vodafone = value.Contains("Vodafone");
            }
        }
        public RetirementModel Retirement { get; set; }
    }
}
