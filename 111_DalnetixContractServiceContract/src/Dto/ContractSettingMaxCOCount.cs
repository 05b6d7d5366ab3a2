/*
 * Holds one configured cap on how many contracts of a type may fall between DateFrom and DateTo,
 * optionally limited to a parent contract type. The excluded state keys stay one unsplit string,
 * and the module settings keep two lists of these.
 */
using System;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    public class ContractSettingMaxCOCount
    {
        public string ParentContractTypeKey { get; set; }
        public string ContractTypeKey { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public Int32 MaxCount { get; set; }
        public string ExcludedStatesKeys { get; set; }


        /// <summary>
        /// pParentContractType comes last and defaults to null, so ParentContractTypeKey stays null
        /// when it is omitted.
        /// </summary>
        public ContractSettingMaxCOCount(string pContractTypeKey, DateTime pDateFrom, DateTime pDateTo, Int32 pMaxCount, string pList, string? pParentContractType = null)
        {
            ContractTypeKey = pContractTypeKey;
            DateFrom = pDateFrom;
            DateTo = pDateTo;
            MaxCount = pMaxCount;
            ExcludedStatesKeys = pList;
            ParentContractTypeKey = pParentContractType;
        }
    }
}
