/*
 * Exposes the data processor settings group as typed properties over the ModuleSettingVO key-value
 * store. The contract default ids, the contract amount query and the custom manager setting can be
 * both read and written, and each getter and setter pair uses the same key constant, so both sides
 * address the same entry. The two parent-contract ids are read-only.
 */
using System;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class DataProcessorModuleSetting : ModuleSettingVO
    {
        private const string Contract_DefaultStateIdKey = "contract_default_stateid";
        private const string Contract_DefaultTypeIdKey = "contract_default_typeid";
        private const string ContractAmountDataQueryKey = "contract-amount-query-sql";

        private const string CustomDataProcessManagerSettingKey = "custom-data-process-manager-setting";

        public override string SettingsKey { get { return "CUSTOM_DATA_PROCESSORS"; } }

        public Guid Contract_DefaultStateId
        {
            get
            {
                // A null or empty string gives Guid.Empty; any other text is parsed by the Guid
                // constructor, which throws FormatException when the text is not a valid GUID, so
                // a malformed stored value fails the read rather than defaulting.
                var gIdString = GetValue(Contract_DefaultStateIdKey);
                if (!string.IsNullOrEmpty(gIdString))
                {
                    return new Guid(gIdString);
                }
                else
                {
                    return Guid.Empty;
                }
            }
            set
            {
                this.SetValue(Contract_DefaultStateIdKey, value);
            }
        }

        public Guid Contract_DefaultTypeId
        {
            get
            {
                var gIdString = this.GetValue(Contract_DefaultTypeIdKey);
                if (!string.IsNullOrEmpty(gIdString))
                {
                    return new Guid(gIdString);
                }
                else
                {
                    return Guid.Empty;
                }
            }
            set
            {
                this.SetValue(Contract_DefaultTypeIdKey, value);
            }
        }

        public string ContractAmountDataQuery
        {
            get => this.GetValue(ContractAmountDataQueryKey);
            set => this.SetValue(ContractAmountDataQueryKey, value);
        }

        public string CustomDataProcessManagerSetting
        {
            get => GetValue(CustomDataProcessManagerSettingKey);
            set => SetValue(CustomDataProcessManagerSettingKey, value);
        }

        public Guid ContractParentContractTypeId
        {
            get
            {
                // Same empty-to-Guid.Empty and parse rule as Contract_DefaultStateId, but the key
                // is written inline and there is no setter for it.
                var gIdString = GetValue("contract-parent-typeid");
                
                if (!string.IsNullOrEmpty(gIdString))
                {
                    return new Guid(gIdString);
                }
                else
                {
                    return Guid.Empty;
                }
            }
        }

        public Guid ContractParentContractStateId
        {
            get
            {
                // Read-only counterpart of ContractParentContractTypeId, using the same parse
                // rule.
                var gIdString = GetValue("contract-parent-stateid");

                if (!string.IsNullOrEmpty(gIdString))
                {
                    return new Guid(gIdString);
                }
                else
                {
                    return Guid.Empty;
                }
            }
        }
    }
}
