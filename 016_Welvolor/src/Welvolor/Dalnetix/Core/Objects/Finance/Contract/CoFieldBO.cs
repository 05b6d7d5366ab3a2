/*
 * Static entry point for contract custom fields and their stored values. Most methods forward
 * straight to the CoFieldDO singleton: field definitions by group box, value-list items,
 * per-contract values, saving, editability checks and supplier sums. GetAllFields does work of its
 * own, replacing the write-through and validation type references on each loaded field with
 * matching entries from their static lists.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core;
using welvolor.dalnetix.Data.Sql.Finance.Contract;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Values.Finance;
using welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract
{
    public static class CoFieldBO
    {
        public static List<CoFieldVO> ListForGroupBoxes(List<Guid> pGroupBoxes)
        {
            return CoFieldDO.Instance.ListForGroupBoxes(pGroupBoxes);
        }

        public static List<CoFieldValueListItemVO> ListValueListItemsForGroupBoxes(List<Guid> pGroupBoxes)
        {
            return CoFieldDO.Instance.ListValueListItemsForGroupBoxes(pGroupBoxes);
        }

        /// <summary>
        /// Loads every field definition, then swaps its write-through and validation type objects
        /// for the static-list items with the same Id. Callers therefore get the populated list
        /// entries rather than the objects the data layer built. Null references stay null.
        /// </summary>
        public static List<CoFieldVO> GetAllFields()
        {
            var l = CoFieldDO.Instance.ListAll();
            foreach (var f in l)
            {
                if (f.WriteThroughType != null)
                {
                    f.WriteThroughType = CoWriteThroughTypeSL.Instance.getItemById(f.WriteThroughType.Id);
                }
                if (f.ValidationType != null)
                {
                    f.ValidationType = CoValidationTypeSL.Instance.getItemById(f.ValidationType.Id);
                }
            }
            return l;
        }

        public static IEnumerable<CoFieldValueVO> ListValuesForContract(Guid pContractID, CoTypeVO pCOType)
        {
            return CoFieldDO.Instance.ListValuesForContract(pContractID, pCOType);
        }

        public static CoFieldValueVO GetValueByKey(Guid pContractID, string fieldKey)
        {
            return CoFieldDO.Instance.GetValueByKey(pContractID, fieldKey);
        }

        /// <summary>
        /// Passes the change user along with the value and returns the data layer's success flag.
        /// SyncSaveValue below takes no user and returns nothing.
        /// </summary>
        public static bool SaveValue(CoFieldValueVO pFieldValue, UserVO pChangeUser)
        {
            return CoFieldDO.Instance.SaveValue(pFieldValue, pChangeUser);
        }

        public static void SyncSaveValue(CoFieldValueVO pFieldValue)
        {
            CoFieldDO.Instance.SyncSave(pFieldValue);
        }

        public static CoFieldValueVO GetValueAndCheckEditability(Guid pContractId, Guid pCustomFieldId, List<RoleVO> pRoleList, Guid pUserId)
        {
            return CoFieldDO.Instance.GetValueAndCheckEditability(pContractId, pCustomFieldId, pRoleList, pUserId);
        }

        public static List<CoFieldVO> GetAllFieldsForContractList(List<ContractVO> pContractList)
        {
            return CoFieldDO.Instance.GetAllFieldsForContractList(pContractList);
        }

        /// <summary>
        /// Internal. Hands the supplier, field, excluded value, date range and excluded states
        /// unchanged to CoFieldDO, which computes the decimal result.
        /// </summary>
        internal static decimal GetSumForCFInTime(Guid pSupplierId, Guid pCustomFieldId, Guid pExcludedCFValue, DateTime pDateFrom, DateTime pDateTo, string pExcludedStates)
        {
            return CoFieldDO.Instance.GetSumForCFInTime(pSupplierId, pCustomFieldId, pExcludedCFValue, pDateFrom, pDateTo, pExcludedStates);
        }

        public static List<CoFieldValueVO> ListLastValuesForSupplier(Guid supplierId)
        {
            return CoFieldDO.Instance.ListLastValuesForSupplier(supplierId);
        }
    }
}
