/*
 * Converts unprocessed commissions into contracts, one new contract per commission owner. Run
 * first loads the module setting and stops if it is missing. It then groups the commissions by
 * owner and resolves or creates each owner's parent contract. For each group it builds an unsaved
 * child contract and passes it, with a CZK currency, to HandleSingleContract. That method turns
 * each commission into an entry using the RUS exchange rate and attaches custom fields from
 * dynamic fields, user profiles, ICO and a billing address. It then saves the contract and
 * afterwards every commission it linked. ChangeUser is passed to every save call in this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using Dalnetix.Core.ServiceLocator;
using dalnetix.Core.Values.EventManagement;
using dalnetix.Core.Objects.EventManagement;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using Dalnetix.Contract.Service.Contract;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using TelsaVio.Core.Objects.StaticLists;
using Serilog;

namespace Dalnetix.CustomDataProcessor
{
    public class RusCommissionProcessor : ICustomDataProcessor
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<RusCommissionProcessor>();

        public UserVO ChangeUser { get; set; }

        /// <summary>
        /// Re-queries the full currency list on each access and yields null when no currency has
        /// code RUS; HandleSingleContract reads it once per commission.
        /// </summary>
        public CurrencyVO RUSCurrency => CurrencyBO.listAll().FirstOrDefault(x => x.Code == "RUS");

        public void Run(object obj)
        {
            try
            {
                DataProcessorModuleSetting setting = new DataProcessorModuleSetting();

                ModuleSettingBO moduleSettings = new ModuleSettingBO(setting);
                // The same setting object wrapped by ModuleSettingBO is later read for contract
                // type, state and parent ids, so the run stops here when the key lookup fails.
                var found = moduleSettings.FindByKey(setting.SettingsKey);

                if (!found)
                {
                    Log.Warning("DataProcessorModuleSetting not found.");
                    return;
                }

                var commissions = CommissionBO.GetUnproccessedCommissions();

                Log.Debug($"{commissions.Count} results will be proccessed");

                // Each owner id becomes one contract: five commissions belonging to two owners
                // produce two groups and so two contracts.
                var dict = commissions.GroupBy(r => r.Owner.Id).ToDictionary(g => g.Key, g => g.ToList());

                foreach (var group in dict)
                {
                    var cur = CurrencyBO.listAll().FirstOrDefault(x => x.Code == "CZK");

                    UserBO userBO = new UserBO(new UserVO(group.Key));
                    userBO.ensureLoaded(true);
                    // A missing person throws, and the catch below logs and rethrows it. Groups
                    // handled earlier stay saved, and the remaining groups are not processed.
                    if (!userBO.EnsurePersonLoaded())
                    {
                        throw new Exception($"Can't find the user with ID: {group.Key.ToString()}");
                    }

                    // Reuses the first contract of the person whose type matches the configured
                    // parent type; otherwise CreateParentContract makes and saves one.
                    var parentContract = ContractBO.GetContractsOfPerson(userBO.Values.Person.Id).FirstOrDefault(c => c.Type.Id == setting.ContractParentContractTypeId) ?? CreateParentContract(userBO.Values, setting);

                    // The child contract is only filled in here; HandleSingleContract performs the
                    // save.
                    ContractBO contractBO = new ContractBO();
                    contractBO.fillWithSupplier(userBO.Values.Person);
                    contractBO.Values.Type = new CoTypeVO(setting.Contract_DefaultTypeId);
                    contractBO.Values.State = new CoStateTypeVO(setting.Contract_DefaultStateId);
                    contractBO.Values.ParentContract = parentContract;
                    contractBO.Values.Owner = userBO.Values;

                    Log.Debug($"Contract created with ID: {contractBO.Values.Id}");

                    HandleSingleContract(contractBO, group.Value, cur, true);
                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows, so the caller still receives the exception.
                Log.Error(ex, "Creating contracts for RUS failed");
                throw;
            }
        }
        /// <summary>
        /// Saves immediately, unlike the child contract, so the returned value is already stored
        /// when a child references it as ParentContract.
        /// </summary>
        private ContractVO CreateParentContract(UserVO user, DataProcessorModuleSetting setting)
        {
            ContractBO contractBO = new ContractBO();
            contractBO.fillWithSupplier(user.Person);
            contractBO.Values.Type = new CoTypeVO(setting.ContractParentContractTypeId);
            contractBO.Values.State = new CoStateTypeVO(setting.ContractParentContractStateId);
            contractBO.Values.Owner = user;
            contractBO.save(ChangeUser, true);
            return contractBO.Values;
        }

        /// <summary>
        /// Rebuilds a contract's entries and custom fields from the given commissions, saves the
        /// contract, then saves each commission that was linked to it. Items in the list are cast
        /// to CommissionVO.
        /// </summary>
        public void HandleSingleContract(ContractBO contr, System.Collections.IList commissions, CurrencyVO cur, bool fillCustomFields)
        {
            IContractService contractService = Locator.Get<IContractService>("ContractService");
            var settings = contractService.GetSetting();

            // For an existing contract, all entries are deleted first so a rerun replaces them
            // instead of adding duplicates.
            if (!contr.Values.IsNew)
            {
                contr.Values.SetDirty();
                contr.DeleteAllEntries();
            }

            // Falls back to the configured default cost center when the owner has none; every
            // entry shares this one value.
            var costCenter = contr.Values.Owner.CostCenter ?? new CostCenterVO(settings.DataProcessor_DefaultCostCenterId);
            int addedEntries = 0;
            foreach (CommissionVO res in commissions)
            {
                CoEntryVO entry = new CoEntryVO
                {
                    ContractId = contr.Values.Id,
                    CostCenter = costCenter,
                    No = contr.NewEntryNo,
                    Currency = cur.Code
                };

                // Picks the first RUS rate to the target currency that is valid today. MinValue
                // and MaxValue mark open bounds, and only dates are compared, so a rate whose
                // ValidTo date is today still qualifies.
                var valid_er = RUSCurrency.ExchangeRatesList.FirstOrDefault(x => x.DestinationCurrencyCode == cur.Code && (x.ValidFrom == DateTime.MinValue || x.ValidFrom.Date <= DateTime.Today) && (x.ValidTo == DateTime.MaxValue || x.ValidTo.Date >= DateTime.Today));

                if (valid_er == null)
                {
                    Log.Debug($"Creating contract failed due to missing Exchange rate from RUS to {cur.Code}");
                    // Without a rate, the commission gets no entry, keeps its ContractId unchanged
                    // and is not marked dirty, so the final loop does not save it unless it is
                    // new.
                    continue;
                }

                // Converts the commission value at the rate, e.g. a value of 100 at rate 3.5 gives
                // an entry amount of 350.
                entry.Amount = (double)Convert.ToDouble(res.Value) * valid_er.Rate.Value;

                // Stores the commission id on the entry so each amount can be traced back to its
                // commission.
                entry.AmountDesc = res.Id.ToString();

                contr.addEntry(entry);
                addedEntries++;

                res.ContractId = contr.Values.Id;
                // Marking the commission dirty is what makes the loop after the contract save
                // persist the new ContractId.
                res.SetDirty();

                Log.Debug($"Contract entry created with ID: {entry.Id} and amount {entry.Amount.ToString()}");
            }

            // A new contract is left unsaved only when every given commission lacked a rate; an
            // empty list, as the contract form passes, still saves it.
            if (addedEntries == 0 && commissions.Count > 0 && contr.Values.IsNew)
            {
                Log.Debug("No contract entries created, contract not saved");
                return;
            }

            if (contr.CustomFields == null)
            {
                // Ensures the list exists, because the ICO and address blocks below add to it
                // whether or not fillCustomFields is set.
                contr.CustomFields = new List<CoFieldValueVO>();
            }

            if (fillCustomFields)
            {
                // Each pair maps a contract field id (Key) to a dynamic field (Value) that is
                // looked up for the contract's supplier; null values add nothing.
                foreach (var cf in settings.CustomFieldDynamicProfilePairs)
                {
                    var dynfldValue = DynFldItemBO.findValue(cf.Value, contr.Values.BeSupplier.Id);

                    if (dynfldValue != null && dynfldValue.Value != null)
                    {
                        var fieldValue = new CoFieldValueVO
                        {
                            IdContract = contr.Values.Id,
                            IdCoType = contr.Values.Type.Id,
                            COField = new CoFieldVO(cf.Key)
                        };

                        fieldValue.Value = dynfldValue.Value.ToString();
                        fieldValue.SetDirty();
                        contr.CustomFields.Add(fieldValue);

                        Log.Debug($"Contract field created with ID: {fieldValue.Id} and value {fieldValue.Value}");
                    }
                }

                // Fetches all profile values of the owner once; each pair then matches by profile
                // item id, and the first match wins.
                var userProfiles = UserProfileValueBO.ListValuesFiltered(null, null, new List<Guid> { contr.Values.Owner.Id }, null, null, null, null);

                foreach (var cfup in settings.CustomFieldUserProfilePairs)
                {
                    var userProfile = userProfiles.FirstOrDefault(x => x.UPItem.Id == cfup.Value);

                    if (userProfile != null && userProfile.Value != null)
                    {
                        var fieldValue = new CoFieldValueVO
                        {
                            IdContract = contr.Values.Id,
                            IdCoType = contr.Values.Type.Id,
                            COField = new CoFieldVO(cfup.Key)
                        };

                        fieldValue.Value = userProfile.Value.ToString();
                        fieldValue.SetDirty();
                        contr.CustomFields.Add(fieldValue);

                        Log.Debug($"Contract field created with ID: {fieldValue.Id} and value {fieldValue.Value}");
                    }
                }
            }

            // Custom field ICO
            if (contr.Values.Owner.Person != null && contr.Values.Owner.Person.Ico != null)
            {
                CoFieldValueVO coField = new CoFieldValueVO
                {
                    IdContract = contr.Values.Id,
                    IdCoType = contr.Values.Type.Id,
                    COField = new CoFieldVO(new Guid("1A671A77-1D5C-4F01-A0BD-1C51F1C4B059"))
                };
                coField.Value = contr.Values.Owner.Person.Ico;
                coField.SetDirty();
                contr.CustomFields.Add(coField);
            }

            // Fakturacni adresa
            var workplaces = new PersonBO(contr.Values.Owner.Person.Id).ListAllWorkplaces();

            foreach (var workplace in workplaces)
            {
                // Replaces each address type with the item from the static type list, so that
                // TypeKey can be compared below.
                workplace.Address.Type = DramerexTypeSL<AddressTypeVO>.Instance.GetItemById(workplace.Address.Type.Id);
            }

            // Only the first workplace whose address type key is FAKTURA_PLACE is used. Its city,
            // zip and first address line fill three fixed fields.
            var fakturacniPlace = workplaces.FirstOrDefault(x => x.Address.Type.TypeKey == "FAKTURA_PLACE");
            if (fakturacniPlace != null)
            {
                var Address = fakturacniPlace.Address;

                CoFieldValueVO coField1 = new CoFieldValueVO
                {
                    IdContract = contr.Values.Id,
                    IdCoType = contr.Values.Type.Id,
                    COField = new CoFieldVO(new Guid("0C8CB23D-DE6E-45B3-80A9-B66BB5D74885"))
                };
                coField1.Value = Address.City;
                coField1.SetDirty();
                contr.CustomFields.Add(coField1);

                CoFieldValueVO coField2 = new CoFieldValueVO
                {
                    IdContract = contr.Values.Id,
                    IdCoType = contr.Values.Type.Id,
                    COField = new CoFieldVO(new Guid("58C53AE1-13AA-424B-A14B-6E30DE991DE8"))
                };
                coField2.Value = Address.Zip;
                coField2.SetDirty();
                contr.CustomFields.Add(coField2);

                CoFieldValueVO coField3 = new CoFieldValueVO
                {
                    IdContract = contr.Values.Id,
                    IdCoType = contr.Values.Type.Id,
                    COField = new CoFieldVO(new Guid("A80F7DB0-5DC3-4B50-ADA1-763C36DAE93A"))
                };
                coField3.Value = Address.AddressLine1;
                coField3.SetDirty();
                contr.CustomFields.Add(coField3);

                if (Address.GeoUnit.ParentGeoUnit != null)
                {
                    // Reloads the parent geo unit as a district so its DisplayName is available
                    // for the fourth field; without a parent, that field is omitted.
                    Address.GeoUnit.ParentGeoUnit = GeoUnitSL.Instance.getDistrictById(Address.GeoUnit.ParentGeoUnit.Id);

                    CoFieldValueVO coField4 = new CoFieldValueVO
                    {
                        IdContract = contr.Values.Id,
                        IdCoType = contr.Values.Type.Id,
                        COField = new CoFieldVO(new Guid("13A7940E-EE23-4DE4-98B1-4DA939211119"))
                    };
                    coField4.Value = Address.GeoUnit.ParentGeoUnit.DisplayName;
                    coField4.SetDirty();
                    contr.CustomFields.Add(coField4);
                }
            }

            // The contract is saved with its entries and fields before any commission, so
            // commissions are written only after their contract.
            contr.save(this.ChangeUser, true);
            Log.Debug($"Contract saved with ID: {contr.Values.Id}");

            foreach (CommissionVO res in commissions)
            {
                // Saves only commissions changed above or not yet stored; those skipped for lack
                // of a rate are left as they were.
                if (res.IsDirty || res.IsNew)
                {
                    CommissionBO bo = new CommissionBO(res);
                    bo.Save(this.ChangeUser);
                    Log.Debug($"Commission saved with ID: {bo.Values.Id}");
                }
            }


        }
    }
}
