/*
 * Reconciles the system-calculated commissions booked against one source contract, commission type
 * and date with a new list of per-supplier amounts. UpdateCommissions loads the existing entries.
 * For each supplier it books only the difference on that supplier's open EXT_COMMISSION contract,
 * creating that contract when needed. Entries left for suppliers absent from the new list are
 * deleted when they sit on an open contract and reversed with a negative entry otherwise.
 * GetOpenedProvizniSmlouvy, CreateCommission and DeleteContractCommission are the lookup, insert
 * and stored-procedure delete helpers it calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spring.Transaction.Interceptor;
using Serilog;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.SYTEVIA.Service.Contract.Dto;

namespace Dalnetix.SYTEVIA.Service
{
    public partial class SYTEVIAContractService : Contract.IJOIContractService
    {
        /// <summary>
        /// Spring's Transaction attribute wraps the whole reconciliation, including the deletes,
        /// the inserts and the exception path below, in one transaction.
        /// </summary>
        [Transaction]
        public void UpdateCommissions(Guid contractId, string commissionType, List<RamcovaSmlouva> commissions, decimal baseAmount, DateTime commissionDate)
        {
            // Only entries whose SYTEVIA equals 0 are reconciled; the rest are dropped before logging,
            // so the logged count is the filtered one.
            commissions = commissions.Where(c => c.SYTEVIA == 0m).ToList();

            Log.Information($"Parameters: contract Id = {contractId} commissionType = {commissionType}, baseAmount = {baseAmount:g0} commissionDate = {commissionDate:yyyy-MM-dd} number of commission = {commissions.Count}");
            // Only active, system-calculated entries for this exact source contract, type and date
            // are matched. IsProfitingContractOpened splits them into entries on a contract in
            // state OTEVRENA and historical ones.
            var exisitingCommissions = Dao.GetQuery<Dalnetix.Contract.Dao.Contract.Domain.ContractCommission>()
                .AddActiveFlag()
                .Where(c => c.SystemCalculated
                    && c.SourceContract.Id == contractId
                    && c.CommissionType.Key == commissionType
                    && c.Date == commissionDate)
                .Select(c => new
                {
                    ContractCommissionId = c.Id, c.Amount, OZ_Id = c.ProfitingContract.SupplierId, ProfitingContractId = c.ProfitingContract.Id,
                    OZ_Name = c.ProfitingContract.Supplier,
                    IsProfitingContractOpened = c.ProfitingContract.State.Key == "OTEVRENA"
                })
                .ToList();

            var suppliers = commissions.Select(c => c.OZ_Id).ToList();
            var provizniSmlouvy = GetOpenedProvizniSmlouvy(suppliers);
            for (int i = 0; i < commissions.Count; i++)
            {
                Log.Information($"Updating commission for {SerializeArgument(commissions[i])}");
                // Historical entries are never changed in the loop; their amounts are only
                // subtracted from what is owed.
                var existing = exisitingCommissions.Where(c => !c.IsProfitingContractOpened).ToList();
                existing.ForEach(c => Log.Information($"Existing commission with amount = {c.Amount} {((c.IsProfitingContractOpened) ? " on open proviziní smlouvu" : " na historickou provizní smlouvu")}"));
                Guid provizni = provizniSmlouvy.ContainsKey(commissions[i].OZ_Id)
                    ? provizniSmlouvy[commissions[i].OZ_Id]
                    : Guid.Empty;
                Log.Information($"Open provizni smlouva Id = {provizni}");
                // Example: a CurrentCommission of 1000 with 300 already on older contracts for
                // this supplier gives 700.
                var remainingAmount = commissions[i].CurrentCommission - existing.Where(c => c.OZ_Id == commissions[i].OZ_Id).Sum(c => c.Amount);
                Log.Information($"remainingAmount - to co mam vyplatit (rozdil provize a jiz zacitanych provizi tomuto OZ na starsi provizni smlouvy) = {remainingAmount:g0}");
                // When history already covers the full amount, anything on the open contract is
                // surplus and is deleted. If the supplier has no open contract, nothing is done.
                if (remainingAmount == 0 && provizni != Guid.Empty)
                {
                    // delete existing with provizni contract
                    foreach (var old in exisitingCommissions.Where(c => c.OZ_Id == commissions[i].OZ_Id && c.IsProfitingContractOpened == true))
                    {
                        Log.Information("Nemam co platit, jen smazu existujici provize na stavajici provizni smlouve");
                        DeleteContractCommission(old.ContractCommissionId);
                    }
                }
                else if (remainingAmount != 0)
                {
                    if (provizni == Guid.Empty)
                    {
                        // A zero Guid means no open contract was found, so one is created from the
                        // supplier's RamcovaSmlouvaOZ_Id before booking.
                        provizni = CreateCommissionContract(commissions[i].RamcovaSmlouvaOZ_Id, commissions[i].OZ_Id);
                    }
                    // suma covers only this supplier's commissions already booked on open
                    // contracts, so only the rest of the amount still owed is booked.
                    existing = exisitingCommissions.Where(c => c.OZ_Id == commissions[i].OZ_Id && c.IsProfitingContractOpened == true).ToList();
                    decimal suma = existing.Sum(c => c.Amount);
                    Log.Information($"Suma provizi na provizni smlouve {suma:g0}");
                    // Continuing the example, 500 already on the open contract leaves 200, which
                    // is booked as a new entry. A negative result books a correcting negative
                    // entry instead.
                    remainingAmount = remainingAmount - suma;

                    Log.Information($"remainingAmount (castka provize) = {remainingAmount:g0}");
                    if (remainingAmount != 0)
                    {
                        CreateCommission(contractId, commissionType, baseAmount, remainingAmount, provizni, commissionDate);
                    }
                }
                // Dropping this supplier's entries leaves only suppliers missing from the incoming
                // list for the clean-up step below.
                exisitingCommissions.RemoveAll(ec => ec.OZ_Id == commissions[i].OZ_Id);
            }

            // Handle existing commissions for suppliers not in the commissions
            if (exisitingCommissions.Any())
            {
                Log.Information($"Handling existing commissions count = {exisitingCommissions.Count}");
                var suppliersInExisting = exisitingCommissions.Where(c => c.OZ_Id != Guid.Empty).Select(c => c.OZ_Id).ToList();
                provizniSmlouvy = GetOpenedProvizniSmlouvy(suppliersInExisting);
                // RamcoveSmlouvy are fetched only for suppliers without an open contract, since
                // only those may need a new one.
                var ramcoveSmlouvy = GetActiveRamcoveSmlouvy(suppliersInExisting.Where(s => provizniSmlouvy.ContainsKey(s) == false));
                foreach (var com in exisitingCommissions)
                {
                    Log.Information($"Handling commission {SerializeArgument(com)}");
                    // Entries on open contracts are removed outright; historical ones are kept and
                    // offset instead.
                    if (com.IsProfitingContractOpened)
                    {
                        DeleteContractCommission(com.ContractCommissionId);
                    }
                    else
                    {
                        if (provizniSmlouvy.ContainsKey(com.OZ_Id) == false)
                        {
                            var ramcova = ramcoveSmlouvy.FirstOrDefault(rs => rs.OZ_Id == com.OZ_Id);
                            if (ramcova == null)
                            {
                                var errorMessage = $"The commission '{com.ContractCommissionId}' should be removed, but supplier '{com.OZ_Name}' ('{com.OZ_Id})' has no valid Ramcova Smlouva";
                                Log.Error(errorMessage);
                                // Throwing here stops the method before the remaining entries are
                                // handled.
                                throw new ApplicationException(errorMessage);
                            }
                            Guid provizni = CreateCommissionContract(ramcova.RamcovaSmlouvaOZ_Id, com.OZ_Id);
                            // Recording the new contract lets later historical entries of the same
                            // supplier reuse it instead of creating another.
                            provizniSmlouvy.Add(com.OZ_Id, provizni);
                        }
                        Log.Information($"Creating commission with negative amount {-com.Amount:g0}");
                        // The negated amount cancels the historical entry, so 300 is offset by
                        // -300 on the open contract.
                        CreateCommission(contractId, commissionType, baseAmount, -com.Amount, provizniSmlouvy[com.OZ_Id], commissionDate);
                    }
                }
            }
        }

        private void DeleteContractCommission(Guid contractCommissionId)
        {
            Log.Information("Deleteting contract commision id = " + contractCommissionId);
            var pars = new Dictionary<string, object>() {
                {"contractCommissionId", contractCommissionId},
                {"changeUser", ChangeUser}
            };
            // The stored procedure gets the id and ChangeUser as named parameters, and its scalar
            // result is ignored.
            SqlRunner.ExecuteScalar(@"Exec proc_T3140_CONTRACTCOMMISSION_delete
@ID_3140 = :contractCommissionId
, @CHANGEUSER_0001 = :changeUser", pars);
        }

        void CreateCommission(Guid contractId, string commissionType, decimal baseAmount, decimal amount, Guid provizniContractId, DateTime commissionDate)
        {
            // SystemCalculated is set to true, so the entry qualifies for the filter in
            // UpdateCommissions. The currency is fixed to CZK, and the type is looked up by its
            // key.
            var commission = new Dalnetix.Contract.Service.Contract.Dto.ContractCommissionDto()
            {
                Amount = amount,
                CommissionBase = baseAmount,
                SystemCalculated = true,
                CommissionType = Common.Service.Contract.ET.ContractCommissionTypes.ET[commissionType],
                SourceContract = new Dalnetix.Contract.Service.Contract.Dto.ContractDto { Id = contractId },
                ProfitingContract = new Dalnetix.Contract.Service.Contract.Dto.ContractDto { Id = provizniContractId },
                Currency = "CZK",
                Date = Dalnetix.Core.DateTimeExtension.ToUtcDate(commissionDate)
            };
            Log.Information("Creating commission commission = " + SerializeArgument(commission));
            ContractService.SaveContractCommission(commission);
        }

        Dictionary<Guid, Guid> GetOpenedProvizniSmlouvy(IEnumerable<Guid> suppliers)
        {
            var query = Dao.GetActive<Dalnetix.Contract.Dao.Contract.Domain.ContractDomain>()
                .Where(c => c.Type.Key == "EXT_COMMISSION" &&
                    c.State.Key == "OTEVRENA" && suppliers.Contains(c.SupplierId))
                .Select(c => new { SupplierId = c.SupplierId, Id = c.Id })
                .ToList();
            // If a supplier has several open contracts, the first returned row's Id is used.
            // Suppliers with none are absent from the dictionary, so callers test ContainsKey.
            var vals = query.GroupBy(g => g.SupplierId).ToDictionary(g => g.Key, g => g.First().Id);
            return vals;
        }
    }
}
