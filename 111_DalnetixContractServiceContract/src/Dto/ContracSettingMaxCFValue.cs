/*
 * Holds one configured limit: the highest value a custom field may reach between DateFrom and
 * DateTo, with the excluded state keys kept as one unsplit string.
 * ContractModuleSettingDto.MaxCFValueInPeriod holds a list of these.
 */
using System;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    public class ContracSettingMaxCFValue
    {
        public Guid CustomFieldId { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public decimal MaxValue { get; set; }
        public string ExcludedStatesKeys { get; set; }


        public ContracSettingMaxCFValue(Guid pCustomFieldId, DateTime pDateFrom, DateTime pDateTo , decimal pMaxValue ,string pList)
        {
            CustomFieldId = pCustomFieldId;
            DateFrom = pDateFrom;
            DateTo = pDateTo;
            MaxValue = pMaxValue;
            ExcludedStatesKeys = pList;
        }
    }
}
