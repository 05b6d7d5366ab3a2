/*
 * Stores one setting as a key from KeyEnum, a string value and the Guid of its owner. The owner
 * defaults to Guid.Empty and the value to an empty string. Any typed meaning of Value, such as a
 * number or a flag, is left to the code that reads it.
 */
namespace TelsaVio.Core.Values
{
    public class SettingVO : BaseVO
    {
        private KeyEnum _key;
        private Guid _ownerId = Guid.Empty;
        private string _value = string.Empty;

        public Guid OwnerId
        {
            get
            {
                return _ownerId;
            }
            set
            {
                _ownerId = value;
            }
        }

        public KeyEnum Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Each member has an explicit number, so the order of members does not matter but the
        /// numbers do. Contract keys run 1 to 34, with 20 taken by EventLog_LastSynchronization,
        /// and the other keys sit at 101, 200 to 205 and 300 to 302. A new key needs an unused
        /// number, because C# allows duplicate values and two such members would compare equal.
        /// </summary>
        public enum KeyEnum
        {
            /// <summary>
            /// Default is also the value of Key in a new SettingVO.
            /// </summary>
            Default = 0,
            ContractShowRelatedContractNumber = 1,
            ContractMaxEntryCount = 2,
            ContractDontCheckAmount = 3,
            ContractCheckProposedAmount = 4,
            ContractShowAmountSKTab = 5,
            ContractShowProposedAmountTab = 6,
            ContractHideAmountCZTab = 7,
            ContractManadatoryRelatedContractNumber = 8,
            ContractHideDescription0 = 9,
            ContractHideDescription1 = 10,
            ContractHideDescription2 = 11,
            ContractDisableAmountDescription = 12,
            ContractSkipAccounting = 13,
            ContractOptionalAccountNumber = 14,
            ContractExportToSAP_PrefixCID = 15,
            ContractExportToSAP_M1DPPReplacement = 16,
            ContractExportToSAP_SetNumberFormatZIP = 17,
            ContractShowSpecialistDeputy = 18,
            ContractSkipDescription0 = 19,
            ContractShowProvider = 21,
            ContractHideBankContact = 22,
            ContractHideOOU = 23,
            ContractHidePerson = 24,
            ContractHideAttachment = 25,
            ContractHideDescription0List = 26,
            ContractHideDescription1List = 27,
            ContractHideDescription2List = 28,
            ContractDontCheckPerson = 29,
            ContractDontCheckOOU = 30,
            ContractCheckSpecialistDeputy = 31,
            ContractCheckNegotiator = 32,
            ContractCheckProviderICO = 33,
            ContractHideTypeForNewContract = 34,

            EventLog_LastSynchronization = 20,

            TopClientsTop1 = 101,

            RepRatingCallRate = 200,
            RepRatingClosedDays = 201,
            RepRatingVisitDays = 202,
            RepRatingSynchr = 203,
            RepRatingCallCoverage = 204,
            RepRatingFrequency = 205,

            TrackingSystemLastWarning = 300,
            TargetGroupForUser = 301,
            TrackingSystemShowKilometersOnNewRecords = 302
        }
    }
}
