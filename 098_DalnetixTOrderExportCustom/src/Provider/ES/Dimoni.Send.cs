/*
 * Writes institutions and orders as XML export files and keeps its progress in Setting rows.
 * SendClients picks the active institutions changed after the stored sync time and writes them as
 * accounts built by CreateAccount. SendOrders gathers the orders in the states to send whose
 * institution is acknowledged, writes them as operations under the next file number, and only then
 * stores that number. Both methods keep their marker through GetSetting and SetSetting, which look
 * a Setting up by key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using TelsaVio.Core.Objects;
using Welvolor.Dimoni;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES
{
    public partial class Dimoni
    {
        /// <summary>
        /// Writes the institutions changed since the last client sync into one accounts file for
        /// Dimoni, then moves the sync time on to the time this run started.
        /// </summary>
        public void SendClients(string outputFolder)
        {
            // The start time is taken before the query, so an institution changed during the run
            // has a later Changedate and is picked up again by the next run instead of being
            // missed.
            var started = DateTime.Now;
            // A missing or unparsable setting gives DateTime.MinValue, so the first run exports
            // every active institution.
            var lastSync = DateTime.TryParseExact(GetSetting(LastClientSyncSettingKey), DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var last)
                ? last
                : DateTime.MinValue;
            var institutions = Dao.GetActive<Institution>().Where(i => i.Changedate > lastSync).ToList();
            // Without changes no file is written, but the sync time still advances to this run's
            // start.
            if (institutions.Any())
            {
                var accounts = institutions.Select(CreateAccount).ToArray();
                SaveFile(new eDimoni { Accounts = accounts }, outputFolder, "Cli", started.ToString("yyyyMMddHHmmss"));
                Log.Information("Sent {Count} clients to Dimoni", accounts.Length);
            }

            SetSetting(LastClientSyncSettingKey, started.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes the orders waiting in the states to send into one operations file for Dimoni,
        /// numbered by the orders export counter. Orders of institutions Dimoni has not yet
        /// confirmed wait for a later run.
        /// </summary>
        public void SendOrders(string outputFolder)
        {
            // Sorted oldest change first, so the operations appear in the file in Changedate
            // order.
            var orders = ManageOrderService.SearchOrderWithoutPaging(new TransferOrderSearchFilterDto
            {
                States = OrderStatesToSendIds.ToList(),
                LoadItems = true
            }, new SortingInfoDto("Changedate", SortDirection.Ascending));

            var operations = new List<typeOperation>();
            // Orders of institutions not yet acknowledged are left out of this file.
            foreach (var order in orders.Where(o => IsAcknowledged(o.InstitutionId)))
            {
                // Queries the active institutions again for each order; First throws when the
                // order's institution is not among the active ones.
                var institution = Dao.GetActive<Institution>().First(i => i.Id == order.InstitutionId);
                var operation = new typeOperation
                {
                    AccountOperation = new typeOperationAccountOperation { code = GetInstitutionCode(institution) }
                };
                PopulateOperation(operation, order);
                operations.Add(operation);
            }

            // Nothing is written and the counter is not advanced when no order qualifies.
            if (!operations.Any())
            {
                return;
            }

            // A missing or non-numeric counter parses as 0, so the first file is number 1; with 41
            // stored, the file is number 42 and 42 is stored after the save.
            int.TryParse(GetSetting(OrdersExportNumberKey), out var number);
            number++;
            SaveFile(new eDimoni { Operations = operations.ToArray() }, outputFolder, "Ped", number.ToString(CultureInfo.InvariantCulture));
            SetSetting(OrdersExportNumberKey, number.ToString(CultureInfo.InvariantCulture));
            Log.Information("Sent {Count} orders to Dimoni in file number {Number}", operations.Count, number);
        }

        private typeAccount CreateAccount(Institution institution)
        {
            // Reads the institution's value of the given profile field as a string, or null when
            // none is set.
            string Profile(Guid profileId) => DynFldItemBO.findValue(profileId, institution.Id)?.Value?.ToString();

            // The address is marked as type F, and the profile e-mail replaces the address e-mail
            // when set; an institution without an address gets an account without one.
            var address = institution.Address == null ? null : GetAddress(institution.Address);
            if (address != null)
            {
                address.type = AddressType.F;
                address.DirEMail = Profile(EmailFacturadoProfileId) ?? address.DirEMail;
            }

            // Profile values take precedence over the institution's own name; the status is A for
            // an acknowledged institution and B otherwise.
            return new typeAccount
            {
                code = GetInstitutionCode(institution),
                DebtorData = new typeAccountDebtorData
                {
                    Debtor = new typeAccountDebtorDataDebtor
                    {
                        Name = Profile(RazonSocialProfileId) ?? institution.Name,
                        TaxId = institution.Ico,
                        Address = address,
                        PaymentCondition = new typeCode { code = Profile(PaymentConditionProfileId) },
                        OwnBankAccount = new typeCode { code = Profile(ChannelProfileId) },
                        CreditLine = Profile(CreditLineProfileId),
                    },
                    ComerData = new typeAccountDebtorDataComerData
                    {
                        VAT = GetVatCode(institution),
                        status = IsAcknowledged(institution.Id) ? typeAccountDebtorDataComerDataStatus.A : typeAccountDebtorDataComerDataStatus.B
                    }
                }
            };
        }

        /// <summary>
        /// Returns the value of the first active setting with the key, or null when none exists.
        /// </summary>
        private string GetSetting(string key) => Dao.GetActive<Setting>().Where(s => s.Key == key).Select(s => s.Value).FirstOrDefault();

        private void SetSetting(string key, string value)
        {
            // A key seen for the first time gets a new Setting; an existing one is updated in
            // place.
            var setting = Dao.GetActive<Setting>().FirstOrDefault(s => s.Key == key) ?? new Setting { Key = key };
            setting.Value = value;
            Dao.Save(setting);
        }
    }
}
