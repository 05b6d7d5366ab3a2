/*
 * Grid row for a trial questionnaire result shown against a contract. It copies the trial name,
 * period name, patient code, price and a bound-to-contract flag out of a ResultVO and keeps the
 * result itself in Result.
 */
using welvolor.Common.Utils;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Core.Values.Trials;
using System;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract
{
    public class TrialQuestionaireForContractDisplayObject
    {

        public TrialQuestionaireForContractDisplayObject(ResultVO pResult)
        {
            TrialName = pResult.Questionnaire.Period.Trial.Name;
            PeriodName = pResult.Questionnaire.Period.Name;
            PatientCode = pResult.PatientInTrialCode;
            // Price is 0 when the period has no price set; the constructor also needs
            // Questionnaire, Period and Trial to be non-null.
            Price = pResult.Questionnaire.Period.Price.HasValue && pResult.Questionnaire.Period.Price.HasValue ? pResult.Questionnaire.Period.Price.Value : 0;
            // True only when a contract trial result exists and its ContractId is not Guid.Empty.
            Involved = pResult.ContractTrialResult != null && pResult.ContractTrialResult.ContractId != Guid.Empty;
            Result = pResult;
        }

        [DisplayNameLoc("grd_TrialName")]
        public String TrialName { get; set; }
        [DisplayNameLoc("grd_TrialPeriodName")]
        public String PeriodName { get; set; }
        [DisplayNameLoc("grd_TrialPatientCode")]
        public String PatientCode { get; set; }
        [DisplayNameLoc("grd_TrialPeriodPrice")]
        public Decimal Price { get; set; }
        [DisplayNameLoc("grd_TrialBoundToContract")]
        public bool Involved { get; set; }

        public ResultVO Result { get; set; }
    }
}
