/*
 * Recomputes the commissions of one contract. It reads the contract's active field values and its
 * product profile, rewrites the expected-commission field, and then splits the commission already
 * received among the owners and up each owner's management chain by position differences. Each
 * person's new total is then reconciled with that person's existing records for this source
 * contract. Records on an open monthly commission contract are adjusted or deleted; records on
 * contracts in other states stay and are balanced by new correcting records. All queries run on
 * the one NHibernate session of the injected DAO. The generation step is a lazy iterator whose
 * position lookups run only when InnerExecuteAsync enumerates it.
 */
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.StateMachine;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;

using NHibernate;
using NHibernate.Linq;

using Serilog;

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

using Welvolor.StateMachine;

using A = Dalnetix.Common.Domain;
using C = Dalnetix.Contract.Dao.Contract.Domain;

using static System.Linq.Queryable;

namespace Dalnetix.Contract.StateMachine {
    /// <summary>Action slouzici ke generovani provizi z AFP. </summary>
    public partial class AfpCommissionCalcAction : ContractAction {

        private static readonly ILogger Log = Serilog.Log.ForContext<AfpCommissionCalcAction>();
        /// <summary>
        /// Factor applied to the received commission before positions and shares: a received 10,000
        /// gives 10,000 × 0.6 / 100 / 100 = 0.6 per percentage point of position and per percentage
        /// point of share.
        /// </summary>
        private const decimal AfpCommissionBase = 0.6M;

        private static readonly Guid UverContractTypeId = new Guid("8C581A86-F68B-4497-8828-B77C6B23C082");
        private static readonly Guid StavebniSporeniContractTypeId = new Guid("CC9247AF-7086-4077-9BE3-5E25689CE976");

        private static readonly Guid ExpectedCommissionFieldId = new Guid("97B4D5CC-E7D0-4E86-9574-82C13FC60258");

        /// <summary>
        /// Commission records always land on a contract of this type in this state;
        /// UpdateOwnersCommissions edits only records on a contract in this state and balances all
        /// others with new records.
        /// </summary>
        private static readonly Guid MonthlyCommissionContractTypeId = new Guid("C6F7AD26-A726-436D-9271-C2345323E819");
        private static readonly Guid MonthlyCommissionContractOpenStateId = new Guid("FC5EA867-8A3E-40A1-B098-CF9E73A7E4F3");

        private static readonly Guid CommissionTypeId = new Guid("0F4BBCF3-A6F8-44C3-A9D1-DB8F3D2B6E55");
        private static readonly Guid CommissionMonthId = new Guid("8D810CEF-7A44-41F1-98F7-4EABE90C8793");

        /// <summary>
        /// Only contract values with these keys are loaded, so every key later read through Find
        /// must appear here or it counts as missing.
        /// </summary>
        private static readonly string[] LoanContractFieldKeys = new string[] {
            FixFieldKey,
            ExpectedCommissionFieldKey,
            LoanAmountFieldKey,
            CilovaCastkaFieldKey,
            SlevaPoplatekSSFieldKey,
            SignatureDateFieldKey,
            string.Format(OwnerFieldKeyPattern, 2),
            string.Format(OwnerShareFieldKeyPattern, 2),
            string.Format(OwnerFieldKeyPattern, 3),
            string.Format(OwnerShareFieldKeyPattern, 3),
            string.Format(ReceivedCommissionFieldKeyPattern, 1),
            string.Format(ReceivedCommissionStateFieldKeyPattern, 1),
            string.Format(ReceivedCommissionFieldKeyPattern, 2),
            string.Format(ReceivedCommissionStateFieldKeyPattern, 2)
        };

        private const string FixFieldKey = "CF_DELKA_FIXACE";
        private const string LoanAmountFieldKey = "CF_VYSE_UVERU";
        private const string ExpectedCommissionFieldKey = "CF_EXP_COMM";
        private const string CilovaCastkaFieldKey = "CF_CILOVA_CASTKA";
        private const string SlevaPoplatekSSFieldKey = "CF_SLEVA_Z_POPLATKU";
        private const string OwnerFieldKeyPattern = "CF_OWNER{0}";
        private const string OwnerShareFieldKeyPattern = "CF_OWNER{0}_PERC";
        private const string ReceivedCommissionFieldKeyPattern = "CF_RECEIVED_COMM{0}_AMOUNT";
        private const string ReceivedCommissionStateFieldKeyPattern = "CF_RECEIVED_COMM{0}_STATE";
        private const string CommissionValidState = "OK";

        private const string UserCommissionBaseProfileKey = "UP_COMM_BASE";
        private const string UserProductCommissionProfileKeyPattern = "UP_COMM_{0}";

        /// <summary>
        /// Product profile keys loaded into the per-product dictionary; a key not listed here never
        /// reaches GetExpectedCommission.
        /// </summary>
        private static readonly string[] ProductProfileKeys = new string[] {
            ProductCommissionProfileKey,
            ProductCommission2YearsAndAboveProfileKey,
            ProductCommission3YearsAndAboveProfileKey,
            CommissionMaxBaseProfileKey,
            CommissionMaxBaseExpressionProfileKey,
            CommissionCancelWatchMonthsProfileKey,
            CommissionCancelWatchForVariableFixProfileKey
        };

        private const string ProductCommissionProfileKey = "PP_COMM_BASE";
        private const string ProductCommission2YearsAndAboveProfileKey = "PP_COMM_FIX2";
        private const string ProductCommission3YearsAndAboveProfileKey = "PP_COMM_FIX3";
        private const string CommissionMaxBaseProfileKey = "PP_MAX_COMM";
        private const string CommissionMaxBaseExpressionProfileKey = "PP_MAX_COMM_EXPR";
        private const string CommissionCancelWatchMonthsProfileKey = "PP_STORNO_MONTHS";
        private const string CommissionCancelWatchForVariableFixProfileKey = "PP_STORNO_MONTHS_FLOAT";
        private const string SignatureDateFieldKey = "CF_SIGNATURE_DATE";


        private readonly IContractDao _contractDao;
        private readonly ICoValueDao _coValueDao;
        private readonly IContractCommissionDao _commissionDao;
        private readonly ISecurityService _securityService;
        private readonly IManageOrgStructureService _orgStructureService;
        /// <summary>
        /// Supplies the NHibernate session for the direct LINQ queries, while the specialised DAOs
        /// do the saves, reloads and deletes.
        /// </summary>
        private readonly HibernateDaoSupportImpl _dao;

        public AfpCommissionCalcAction(
            IContractDao contractDao,
            ICoValueDao coValueDao,
            IContractCommissionDao commissionDao,
            ISecurityService securityService,
            IManageOrgStructureService orgStructureService,
            HibernateDaoSupportImpl dao
        ) {
            _contractDao = contractDao;
            _coValueDao = coValueDao;
            _commissionDao = commissionDao;
            _securityService = securityService;
            _orgStructureService = orgStructureService;
            _dao = dao;
        }

        /// <summary>
        /// Projection of the processed contract: the owner's person id holds the 100% share before
        /// co-owners, the product Idno1 keys the profiles, and the type decides loan versus
        /// building savings.
        /// </summary>
        private class AfpContract {

            public Guid OwnerPersonId { get; set; }
            public string ProductIdno { get; set; }
            public Guid TypeId { get; set; }
        }

        /// <summary>
        /// Key/value projection reused for contract field values and for product and user profile
        /// values; Id allows reloading the entity for an update.
        /// </summary>
        private class AfpCoValue {

            public Guid Id { get; set; }
            public string Key { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// In-memory view of an existing commission record; Amount is settable so
        /// MergeOpenedCommissions can fold sums into the kept record before the caller reads it.
        /// </summary>
        private class AfpCommission {

            public Guid Id { get; set; }
            public decimal Amount { get; set; }
            public Guid ProfitingContractStateId { get; set; }
            public Guid ProfitingContractId { get; set; }
        }

        /// <summary>
        /// Tries decimal, then DateTime, then returns the string, all with the current culture;
        /// decimal comes first, so a bare number never becomes a date, and null fails both attempts
        /// and comes back as null.
        /// </summary>
        internal static object ParseValue(string val) {
            if (decimal.TryParse(val, out decimal number))
                return number;

            if (DateTime.TryParse(val, out DateTime date))
                return date;

            return val;
        }

        /// <summary>
        /// Recalculates the expected commission of the contract from its product profile and books
        /// the commission received so far to the owners and their managers.
        /// </summary>
        protected override Task<IActionResult> InnerExecuteAsync(ContractProcess context, CancellationToken ct = default) {
            Guid contractId = context.Contract.Id;
            var session = _dao.Session;

            // First throws when no contract has this id, so the action cannot continue for a
            // missing contract.
            AfpContract contract = session.Query<C.ContractDomain>()
                .Where(c => c.Id == contractId)
                .Select(c => new AfpContract { OwnerPersonId = c.Owner.Person.Id, ProductIdno = c.Product.Idno1, TypeId = c.Type.Id })
                .First();

            // Several active values of one key can come back; every later Find takes the first of
            // them.
            List<AfpCoValue> coValues = session.Query<C.CoValue>()
                .Where(v => v.Contract.Id == contractId && v.Flag == ObjectState.Active && LoanContractFieldKeys.Contains(v.Field.Key))
                .Select(v => new AfpCoValue { Id = v.Id, Key = v.Field.Key, Value = v.Value })
                .ToList();

            // Without a signature date the positions valid today are used.
            DateTime signDate = ParseValue(coValues.Find(v => v.Key == SignatureDateFieldKey)?.Value) is DateTime date ? date : DateTime.Today;

            // The first value of each product profile key wins.
            Dictionary<string, string> productProfile = session.Query<A.UpValue>()
                .Where(v => v.Product.Idno1 == contract.ProductIdno && v.Flag == ObjectState.Active && ProductProfileKeys.Contains(v.Item.Key))
                .Select(v => new AfpCoValue { Id = v.Id, Key = v.Item.Key, Value = v.Value })
                .ToList()
                .GroupBy(v => v.Key)
                .ToDictionary(g => g.Key, g => g.First().Value);

            // The expected commission is written before any owner commission is touched and does
            // not feed into them; owners share only the received sum below.
            UpdateExpectedCommission(contractId, contract.TypeId, coValues, GetExpectedCommission(contract.TypeId, coValues, productProfile));

            // This received sum is both the source of the generated amounts and the CommissionBase
            // stored on every record created or adjusted.
            decimal receivedCommission = GetReceivedCommission(coValues);

            // Existing active records of this commission type for this source contract, grouped by
            // the person of the profiting contract, so they match the person keys of the generated
            // amounts.
            Dictionary<Guid, List<AfpCommission>> existingCommissions = session.Query<C.ContractCommission>()
                .Where(c => c.SourceContract.Id == contractId && c.CommissionType.Id == CommissionTypeId && c.Flag == ObjectState.Active)
                .Select(c => new { PersonId = c.ProfitingContract.Person.Id, c.Id, c.Amount, StateId = c.ProfitingContract.State.Id, ProfitingContractId = c.ProfitingContract.Id })
                .ToList()
                .GroupBy(c => c.PersonId)
                .ToDictionary(g => g.Key, g => g.Select(c => new AfpCommission {
                    Id = c.Id,
                    Amount = c.Amount,
                    ProfitingContractStateId = c.StateId,
                    ProfitingContractId = c.ProfitingContractId
                }).ToList());

            // A manager who stands over several owners gets one sum.
            var generated = GenerateCommssions(contract, coValues, receivedCommission, signDate)
                .GroupBy(g => g.Key)
                .Select(g => new KeyValuePair<Guid, decimal>(g.Key, g.Sum(x => x.Value)))
                .ToList();

            // generated is already materialised by ToList, so all position and manager lookups
            // have finished before any record is written.
            UpdateOwnersCommissions(contractId, receivedCommission, existingCommissions, generated);

            // Exceptions from queries or saves propagate; otherwise the action always ends with
            // Done for the same contract.
            return Task.FromResult(Done(context.Contract));
        }

        /// <summary>
        /// Commission expected from the bank: the loan amount (the target amount for building
        /// savings) times the product rate in percent, the rate chosen by the fixation length in
        /// years (3 and more, 2 and more, else base; a missing one falls back to base). The maximum
        /// from PP_MAX_COMM_EXPR (evaluated over the contract values) or PP_MAX_COMM caps it; the fee
        /// discount of building savings is taken off.
        /// </summary>
        private static decimal GetExpectedCommission(Guid typeId, List<AfpCoValue> coValues, Dictionary<string, string> productProfile) {
            // Missing or unparseable contract values count as 0, parsed with the invariant
            // culture.
            decimal Value(string key) =>
                decimal.TryParse(coValues.Find(v => v.Key == key)?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal d) ? d : 0;
            // Returns null rather than 0 for a missing or unparseable profile value, so the rate
            // chain below can fall through to the next key.
            decimal? Profile(string key) =>
                productProfile.TryGetValue(key, out string s) && decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal d) ? d : null;

            decimal fix = Value(FixFieldKey);
            // Example: fixation 3 with PP_COMM_FIX3 absent but PP_COMM_FIX2 = 1.2 uses 1.2,
            // because 3 also passes the second test; fixation 1 takes PP_COMM_BASE; with no usable
            // key the rate is 0.
            decimal rate = (fix >= 3 ? Profile(ProductCommission3YearsAndAboveProfileKey) : null)
                ?? (fix >= 2 ? Profile(ProductCommission2YearsAndAboveProfileKey) : null)
                ?? Profile(ProductCommissionProfileKey)
                ?? 0;

            bool savings = typeId == StavebniSporeniContractTypeId;
            // Example: a loan of 2,000,000 at rate 1.2 gives 2,000,000 × 1.2 / 100 = 24,000.
            decimal expected = (savings ? Value(CilovaCastkaFieldKey) : Value(LoanAmountFieldKey)) * rate / 100;

            decimal? max = Profile(CommissionMaxBaseProfileKey);
            // A non-blank expression replaces PP_MAX_COMM entirely, with the contract values
            // passed by key as its variables after ParseValue.
            if (productProfile.TryGetValue(CommissionMaxBaseExpressionProfileKey, out string expression) && !string.IsNullOrWhiteSpace(expression)) {
                // ToDictionary throws if two loaded contract values share a key.
                var variables = coValues.ToDictionary(v => v.Key, v => ParseValue(v.Value));
                // Convert.ToDecimal turns a null result into 0, which caps any positive
                // expectation to 0.
                max = Convert.ToDecimal(Spring.Expressions.ExpressionEvaluator.GetValue(null, expression, variables), CultureInfo.InvariantCulture);
            }
            // Continuing the example, a maximum of 20,000 cuts 24,000 to 20,000; with no maximum
            // the value stays uncapped.
            if (max.HasValue && expected > max.Value)
                expected = max.Value;

            // The fee discount is taken after the cap, so a savings contract capped at 20,000 with
            // a discount of 500 yields 19,500; the result can go below zero.
            if (savings)
                expected -= Value(SlevaPoplatekSSFieldKey);

            return expected;
        }

        /// <summary>
        /// The person's position in percent for the product at the signature date: the value of
        /// UP_COMM_{product idno} wins over UP_COMM_BASE; a value outside its period, missing or not a
        /// whole number gives 0.
        /// </summary>
        private int GetOwnerPosition(string productIdno, DateTime signDate, Guid personId) {
            // The per-product key comes from the idno, e.g. idno ABC gives UP_COMM_ABC.
            string productKey = string.Format(UserProductCommissionProfileKeyPattern, productIdno);
            // Values without a period always apply; with a period, the signature date must lie
            // within it, both bounds included.
            var values = _dao.Session.Query<A.UpValue>()
                .Where(v => v.Owner.Person.Id == personId && v.Flag == ObjectState.Active
                    && (v.Item.Key == productKey || v.Item.Key == UserCommissionBaseProfileKey)
                    && (v.Period == null || (v.Period.DateFrom <= signDate && v.Period.DateTo >= signDate)))
                .Select(v => new AfpCoValue { Id = v.Id, Key = v.Item.Key, Value = v.Value })
                .ToList();

            // The base value is used only if no product value matched; among several matches of
            // one key, the first returned by the query wins.
            string value = values.Find(v => v.Key == productKey)?.Value ?? values.Find(v => v.Key == UserCommissionBaseProfileKey)?.Value;
            // With NumberStyles.Any 12.0 parses as 12, but 12.5 fails and gives 0; an owner at 0
            // gets nothing, and the first manager with a positive position gets all of his.
            return int.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out int position) ? position : 0;
        }

        /// <summary>
        /// Sums the two received slots whose state is exactly OK, compared case-sensitively;
        /// another state or an unparseable amount adds nothing. Example: slot 1 OK with 8,000 and
        /// slot 2 in another state with 2,000 gives 8,000.
        /// </summary>
        private static decimal GetReceivedCommission(List<AfpCoValue> coValues) {
            decimal receivedCommission = 0;
            for (int i = 1; i <= 2; i++) {
                if (coValues.Find(v => v.Key == string.Format(ReceivedCommissionStateFieldKeyPattern, i))?.Value != CommissionValidState)
                    continue;

                if (decimal.TryParse(coValues.Find(v => v.Key == string.Format(ReceivedCommissionFieldKeyPattern, i))?.Value,
                    NumberStyles.Any, CultureInfo.InvariantCulture,
                    out decimal ownerCommissionValue)
                )
                    receivedCommission += ownerCommissionValue;
            }

            return receivedCommission;
        }

        /// <summary>
        /// Brings each person's active records on this source contract to the new total, and to
        /// zero for persons who are no longer generated.
        /// </summary>
        private void UpdateOwnersCommissions(Guid contractId, decimal baseAmount,
            Dictionary<Guid, List<AfpCommission>> existingCommissions,
            IEnumerable<KeyValuePair<Guid, decimal>> generatedCommissions) {

            // for each person we check whether we have commission resulted from its
            // own contract, or parent's one. But only if that amount seems legit - at this moment
            // we don't know so much about situation of the generator besides just this.
            foreach (var generated in generatedCommissions) {
                // Without earlier records the whole amount is booked; a total of 0 still creates a
                // record.
                if (!existingCommissions.ContainsKey(generated.Key)) {
                    CreateCommission(contractId, generated.Key, baseAmount, generated.Value);
                    continue;
                }
                MergeOpenedCommissions(existingCommissions[generated.Key]);
                // After merging there is at most one open record, so Find returns it or null.
                var open = existingCommissions[generated.Key].Find(e => e.ProfitingContractStateId == MonthlyCommissionContractOpenStateId);
                // Records whose monthly contract is not open are never edited; the new total is
                // corrected against their sum.
                decimal alreadyAcquiredCommission = existingCommissions[generated.Key].Where(e => e.ProfitingContractStateId != MonthlyCommissionContractOpenStateId).Sum(e => e.Amount);
                if (open == null) {
                    // Example: closed records of 3,000 and a new total of 2,500 book −500 on the
                    // person's open monthly contract, which CreateCommission finds or creates.
                    if(alreadyAcquiredCommission != generated.Value) { 
                        CreateCommission(contractId, generated.Key, baseAmount, generated.Value - alreadyAcquiredCommission);
                    }
                }else if(open.Amount + alreadyAcquiredCommission != generated.Value) {
                    // Example: closed 3,000, open 200 and a new total of 3,600 set the open record
                    // to 600; CommissionBase is refreshed only when the amount changes.
                    var openCommission = _commissionDao.Find(open.Id, false);
                    openCommission.CommissionBase = baseAmount;
                    openCommission.Amount = generated.Value - alreadyAcquiredCommission;
                    _commissionDao.Save(openCommission);
                }
                // Removing the handled person leaves only persons without a new amount for the
                // release loop below.
                existingCommissions.Remove(generated.Key);
            }
            // opened commissions that are not anymore generated would be closed.
            foreach (var release in existingCommissions) {
                // Open records of such a person are deleted and closed ones are reversed by one
                // negative record; example: closed 3,000 and 500 give a new −3,500.
                decimal amount = 0;
                foreach (var commission in release.Value) {
                    if (commission.ProfitingContractStateId == MonthlyCommissionContractOpenStateId) {
                        _commissionDao.Delete(commission.Id);
                    } else {
                        amount -= commission.Amount;
                    }
                }
                // Nothing is booked when the person had only open records.
                if (amount != 0)
                    CreateCommission(contractId, release.Key, baseAmount, amount);
            }
        }

        /// <summary>
        /// Collapses several open records of one person into one and strips the merged-away ones
        /// from the list.
        /// </summary>
        private void MergeOpenedCommissions(List<AfpCommission> commissions) {
            // Records on a monthly contract that is not open are never merged.
            var open = commissions.Where(c => c.ProfitingContractStateId == MonthlyCommissionContractOpenStateId).ToList();
            if (open.Count < 2)
                return;
            Log.Information($"Merging {open.Count} opened into singe commission");
            // The largest amount is kept and ties go to the first in list order; example: open
            // 100, 300 and 50 leave the 300 record holding 450.
            var winning = open.OrderByDescending(c => c.Amount).First();
            winning.Amount += open.Where(o => o.Id != winning.Id).Sum(o => o.Amount);

            // The kept record is reloaded and saved with the summed amount before the others are
            // deleted.
            var wcommission = _commissionDao.Find(winning.Id, false);
            wcommission.Amount = winning.Amount;
            _commissionDao.Save(wcommission);

            foreach (var commission in open) {
                // Every merged-away entry leaves the in-memory list; the winner stays, so the
                // caller finds it when it looks the open record up again afterwards.
                if (commission.Id != winning.Id) {
                    _commissionDao.Delete(commission.Id);
                    commissions.Remove(commission);
                }
            }
        }

        /// <summary>
        /// Books an amount on the person's open monthly commission contract and creates that
        /// contract first if the person has none.
        /// </summary>
        private void CreateCommission(Guid contractId, Guid ownerPersonId,
            decimal baseAmount, decimal amount) {
            // FirstOrDefault yields the empty Guid when no active open contract exists; with
            // several, the query's first one is taken.
            Guid onwerContractId = _contractDao.GetActive(false)
                .Where(c => c.Type.Id == MonthlyCommissionContractTypeId
                        && c.State.Id == MonthlyCommissionContractOpenStateId
                        && c.Person.Id == ownerPersonId).Select(c => c.Id).FirstOrDefault();
            if (onwerContractId == default(Guid)) { // contract doesn't exist, create one
                // The name is copied into Supplier and stays null when no person matches.
                string personName = _dao.Session.Query<A.Person>().Where(p => p.Id == ownerPersonId).Select(p => p.PrintName).FirstOrDefault();
                var newContract = new C.ContractDomain {
                    Type = new A.DramerexType {
                        Id = MonthlyCommissionContractTypeId,
                    },
                    State = new A.DramerexType {
                        Id = MonthlyCommissionContractOpenStateId,
                    },
                    Owner = new A.User(_securityService.CurrentUser.Id),
                    Person = new A.Person {
                        Id = ownerPersonId,
                    },
                    SupplierId = ownerPersonId,
                    SupplierType = 10,
                    Supplier = personName
                };

                // The saved instance supplies the new Id that the commission record below points
                // at.
                newContract = _contractDao.Save(newContract);
                onwerContractId = newContract.Id;

                // The new contract's month field holds the first day of the current month, e.g. a
                // run on the 17th stores that month's 1st at 00:00; the 01 and 00:00 are literal
                // text in the format string.
                var monthCoValue = new C.CoValue {
                    Contract = newContract,
                    Type = newContract.Type,
                    Field = new C.CoField {
                        Id = CommissionMonthId
                    },
                    Label = string.Empty,
                    Value = DateTime.Today.ToString("yyyy-MM-01 00:00") // neccessary precision
                };
                _coValueDao.Save(monthCoValue);
            }

            // Related entities are referenced by Id through new stub objects; the record is dated
            // today, in CZK, and flagged as system calculated.
            var commission = new C.ContractCommission {
                Amount = amount,
                CommissionBase = baseAmount,
                CommissionType = new A.DramerexType {
                    Id = CommissionTypeId
                },
                SourceContract = new C.ContractDomain {
                    Id = contractId
                },
                ProfitingContract = new C.ContractDomain {
                    Id = onwerContractId
                },
                Date = DateTime.Today.ToUtcDate(),
                Currency = "CZK",
                SystemCalculated = true
            };

            _commissionDao.Save(commission);
        }

        /// <summary>
        /// Lazy iterator: nothing runs until the caller enumerates it, and a received commission of
        /// 0 yields nothing, so UpdateOwnersCommissions releases every existing record.
        /// </summary>
        private IEnumerable<KeyValuePair<Guid, decimal>> GenerateCommssions(AfpContract contract, List<AfpCoValue> coValues, decimal commission, DateTime signDate) {

            if (commission == 0)
                yield break;

            Dictionary<Guid, byte> shares = GetComissionShare(contract, coValues);

            // Example: received 10,000 gives 0.6, so an owner with position 50 and share 100 gets
            // 0.6 × 50 × 100 = 3,000.
            decimal commissionBase = commission * AfpCommissionBase / 100 / 100;

            foreach (var ziskatel in shares) {
                int givenPerc = GetOwnerPosition(contract.ProductIdno, signDate, ziskatel.Key);

                yield return new KeyValuePair<Guid, decimal>(
                        ziskatel.Key,
                        commissionBase * givenPerc * ziskatel.Value);

                // The order in which the service returns managers decides the payouts: a manager
                // above the highest position so far gets the difference. Example: owner 50,
                // managers 70, 60, 80 get 20, nothing and 10.
                var managers = _orgStructureService.FindManagers(ziskatel.Key, false);

                foreach (var manager in managers) {
                    int parentPerc = GetOwnerPosition(contract.ProductIdno, signDate, manager);

                    if (parentPerc > givenPerc) {
                        yield return new KeyValuePair<Guid, decimal>(
                                manager,
                                commissionBase * (parentPerc - givenPerc) * ziskatel.Value);

                        givenPerc = parentPerc;
                    }
                }
            }
        }

        /// <summary>
        /// Splits 100 percent between the owner and up to two co-owners taken from the CF_OWNER2/3
        /// values; a co-owner whose id or share fails to parse is skipped. Example: co-owner 2 with
        /// 30 leaves the owner 70.
        /// </summary>
        private static Dictionary<Guid, byte> GetComissionShare(AfpContract contract, List<AfpCoValue> coValues) {
            var result = new Dictionary<Guid, byte> {
                    { contract.OwnerPersonId, 100 }
                };

            for (int i = 2; i <= 3; i++) {
                if (Guid.TryParse(coValues.Find(v => v.Key == string.Format(OwnerFieldKeyPattern, i))?.Value,
                    out Guid ownerContractId)) {
                    if (byte.TryParse(coValues.Find(v => v.Key == string.Format(OwnerShareFieldKeyPattern, i))?.Value,
                        NumberStyles.Any, CultureInfo.InvariantCulture,
                        out byte ownerValue)) {
                        // Add throws if a co-owner id equals the owner or the other co-owner;
                        // byte.TryParse rejects shares outside 0–255.
                        result.Add(ownerContractId, ownerValue);
                        result[contract.OwnerPersonId] -= ownerValue;
                        Log.Information($"{i}th person gets {ownerValue}% share.");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Stores the expected commission as a whole number only when it differs from the stored
        /// value; a missing or unparseable stored value counts as 0, so an expected 0 writes
        /// nothing.
        /// </summary>
        private void UpdateExpectedCommission(Guid contractId, Guid contractTypeId, List<AfpCoValue> coValues, decimal expectedCommission) {
            var currentExpectedCommissionValue = coValues.Find(c => c.Key == ExpectedCommissionFieldKey);
            // A fractional expectation never equals the stored whole number, so it is written
            // again on every run.
            decimal.TryParse(currentExpectedCommissionValue?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal currentExpectedValue);

            if (expectedCommission != currentExpectedValue) {
                C.CoValue cv;
                if (currentExpectedCommissionValue == null) {
                    // A new value is built against the contract and its type, with the field
                    // referenced by Id.
                    cv = new C.CoValue {
                        Contract = new C.ContractDomain {
                            Id = contractId
                        },
                        Type = new A.DramerexType {
                            Id = contractTypeId,
                        },
                        Label = string.Empty,
                        Field = new C.CoField {
                            Id = ExpectedCommissionFieldId
                        }
                    };
                } else {
                    // An existing value is reloaded by the Id from the projection and overwritten
                    // in place.
                    cv = _coValueDao.Find(currentExpectedCommissionValue.Id, false);
                }
                cv.Value = expectedCommission.ToString("f0", CultureInfo.InvariantCulture);
                _coValueDao.Save(cv);
            }
        }
    }
}
