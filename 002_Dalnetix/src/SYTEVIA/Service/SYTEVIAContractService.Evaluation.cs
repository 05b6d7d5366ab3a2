/*
 * Computes balances and percentage returns of contracts from their initial value and dated State,
 * Add and Withdraw subcontracts. It also maps between contract-type codes and the ContractType
 * enum. A State subcontract fixes the balance at its date, and Add and Withdraw amounts move it up
 * or down from there. GetValue, GetAbsoluteValue and the two evaluation methods all apply that
 * rule, each with its own state-key filter. GetGroupedContract loads a contract group by a code
 * built from the enum and can narrow it through Filter, and GetEvaluationHistory passes that group
 * on to Calc.
 */
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.SYTEVIA.Service.Contract;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using Dalnetix.Templates;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalnetix.Social.Service.Contract;
using Dalnetix.Social.Service.Contract.Dto;

namespace Dalnetix.SYTEVIA.Service;

public partial class SYTEVIAContractService : IJOIContractService
{
    /// <summary>
    /// Returns the balance as of date, or with no date limit when date is null. The result is the
    /// latest qualifying State value, or the initial value when there is none, plus Adds minus
    /// Withdraws dated on or after it. Example: initial 1000, State 1200 in March, Add 100 in April
    /// and Withdraw 50 in May give 1200 + 100 - 50 = 1250.
    /// </summary>
    private static decimal GetValue(SYTEVIAContractDto contract, bool onlyInvestments, DateTime? date = null)
    {
        date ??= DateTime.MaxValue;

        // A contract whose state key is not among the required keys counts as zero unless
        // onlyInvestments is set, and any contract counts as zero before its own date.
        if (!(SyteviaConstants.GetRequiredStateKeys(contract.ContractType).Contains(contract.State.Key) || onlyInvestments)
            || date < contract.Date)
        {
            return decimal.Zero;
        }

        if (contract.Contracts == null)
        {
            return contract.InitialValue;
        }

        // With onlyInvestments, only Add subcontracts pass, and one dated exactly on date passes
        // whatever its state. Otherwise each subcontract must carry a required state key for its
        // own type.
        var subcontracts = contract.Contracts
            .Where(c => c.Date <= date && (!onlyInvestments || c.Type == SYTEVIASubContractDto.ContractType.Add)
                        && ((onlyInvestments && c.Date == date) || SyteviaConstants.GetRequiredStateKeys(c.Type).Contains(c.State.Key)))
            .ToList();

        if (!subcontracts.Any())
        {
            return contract.InitialValue;
        }

        var lastStateContract = subcontracts.Where(c => c.Type == SYTEVIASubContractDto.ContractType.State)
                                            .OrderByDescending(c => c.Date)
                                            .FirstOrDefault();

        // No State subcontract qualified, which is always the case with onlyInvestments, so the
        // initial value at the contract date serves as the starting balance.
        if (lastStateContract == null)
        {
            lastStateContract = new SYTEVIASubContractDto()
            {
                Date = contract.Date,
                Value = contract.InitialValue
            };
        }

        // Movements before the base state are already in its value, while those on the same date
        // are kept and counted.
        subcontracts.RemoveAll(c => c.Date < lastStateContract.Date);

        return lastStateContract.Value + subcontracts.Where(x => x.Type == SYTEVIASubContractDto.ContractType.Add)
                                                     .Sum(x => x.Value)
                                       - subcontracts.Where(x => x.Type == SYTEVIASubContractDto.ContractType.Withdraw)
                                                     .Sum(x => x.Value);
    }

    /// <summary>
    /// Any unlisted code, including null, throws ArgumentOutOfRangeException.
    /// </summary>
    public ContractType ResolveContractType(string type)
    {
        switch (type)
        {
            case "BASIC_SMLOUVA":
                return ContractType.Basic;
            case "TRADING_SMLOUVA":
                return ContractType.Trading;
            case "GOLD_SMLOUVA":
                return ContractType.Gold;
            case "BASIC_WEB":
                return ContractType.Basic_Public_Documents;
            case "TRADING_WEB":
                return ContractType.Trading_Public_Documents;
            case "GOLD_WEB":
                return ContractType.Gold_Public_Documents;
            case "PROFIL_WEB":
                return ContractType.Profile_Public_Documents;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Only the three main types have a public-document code, and every other value yields null.
    /// </summary>
    public string MapContractTypeToPublicDocumentType(ContractType mainContractType)
    {
        switch (mainContractType)
        {
            case ContractType.Basic:
                return "BASIC_WEB";
            case ContractType.Trading:
                return "TRADING_WEB";
            case ContractType.Gold:
                return "GOLD_WEB";
            default:
                return null;
        }
    }

    public string GetPublicProfileDocumentContractType()
    {
        return "PROFIL_WEB";
    }

    /// <summary>
    /// The key is expected to start with the upper-cased parent type name and an underscore.
    /// Example: parent Basic with key BASIC_VYBER reduces to VYBER and gives Withdraw. Any other
    /// remainder throws ArgumentOutOfRangeException.
    /// </summary>
    private SYTEVIASubContractDto.ContractType ResolveSubContractType(ContractType parentType, DramerexTypeDto type)
    {
        switch (type.Key.Replace(parentType.ToString().ToUpper() + "_", ""))
        {
            case "NAVYSENI":
                return SYTEVIASubContractDto.ContractType.Add;
            case "VYBER":
                return SYTEVIASubContractDto.ContractType.Withdraw;
            case "STAV":
                return SYTEVIASubContractDto.ContractType.State;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public PersonSimpleDto GetUserInfo(Guid contractId)
    {
        return ContractService.GetUserInfo(contractId);
    }

    /// <summary>
    /// Returns the group's total return in percent up to each contract's latest State. It compares
    /// money paid in (initial value plus Adds) with the latest State value plus money taken out by
    /// Withdraws. Example: initial 1000, Add 200, Withdraw 100 and State 1150 give (1250 / 1200 -
    /// 1) * 100 ≈ 4.17.
    /// </summary>
    public decimal GetEvaluation(SYTEVIAGroupedContractDto contract)
    {
        Dictionary<SYTEVIAContractDto, decimal> withoutInterest = new Dictionary<SYTEVIAContractDto, decimal>();
        Dictionary<SYTEVIAContractDto, decimal> income = new Dictionary<SYTEVIAContractDto, decimal>();

        foreach (var c in contract.Contracts)
        {
            withoutInterest[c] = c.InitialValue;
            var lastStateContract = c.Contracts.Where(c => c.Type == SYTEVIASubContractDto.ContractType.State)
                .OrderBy(c => c.Date)
                .LastOrDefault();

            // Without a State there is no measured balance, so income equals the amount paid in
            // and the contract adds no gain.
            if (lastStateContract == null)
            {
                income[c] = withoutInterest[c];
                continue;
            }

            income[c] = lastStateContract.Value;
            var subcontracts = c.Contracts.Where(x => x.Date <= lastStateContract.Date);

            withoutInterest[c] += subcontracts
                .Where(c => c.Type == SYTEVIASubContractDto.ContractType.Add && SyteviaConstants.GetRequiredStateKeysEvaluation(c.Type).Contains(c.State.Key))
                .Sum(c => c.Value);

            // Withdrawn money left the balance before the State was recorded, so it is added back
            // to income.
            income[c] += subcontracts
                .Where(c => c.Type == SYTEVIASubContractDto.ContractType.Withdraw && SyteviaConstants.GetRequiredStateKeysEvaluation(c.Type).Contains(c.State.Key))
                .Sum(c => c.Value);
        }

        // Guards the division below, which would otherwise fail when the contributions total zero.
        if (withoutInterest.Sum(x => x.Value) == decimal.Zero)
        {
            return decimal.Zero;
        }

        return (income.Sum(x => x.Value) / withoutInterest.Sum(x => x.Value) - decimal.One) * 100;
    }


    /// <summary>
    /// Returns the percent return over the latest period only, between the second-to-last and the
    /// last State of each contract. Example: States of 1000 and then 1100, with an Add of 50
    /// between them, give a base of 1050 and (1100 / 1050 - 1) * 100 ≈ 4.76.
    /// </summary>
    public decimal GetLastEvaluation(SYTEVIAGroupedContractDto contract)
    {
        Dictionary<SYTEVIAContractDto, decimal> withoutInterest = new Dictionary<SYTEVIAContractDto, decimal>();
        Dictionary<SYTEVIAContractDto, decimal> income = new Dictionary<SYTEVIAContractDto, decimal>();

        foreach (var c in contract.Contracts)
        {
            var subcontracts = c.Contracts.Where(c => c.Type == SYTEVIASubContractDto.ContractType.State).OrderBy(c => c.Date).ToList();

            var lastStateContract = subcontracts.LastOrDefault();

            SYTEVIASubContractDto lastButOneStateContract;

            // With fewer than two States, the period starts at DateTime.MinValue. Its base is the
            // initial value, or zero when the contract's state key is not a required one.
            if (subcontracts.Count - 2 >= 0)
            {
                lastButOneStateContract = subcontracts[subcontracts.Count - 2];
            }
            else
            {
                lastButOneStateContract = new SYTEVIASubContractDto()
                {
                    Date = DateTime.MinValue,
                    Value = SyteviaConstants.GetRequiredStateKeys(c.ContractType).Contains(c.State.Key) ? c.InitialValue : 0M
                };
            }

            withoutInterest[c] = (lastButOneStateContract).Value;

            if (lastStateContract == null)
            {
                income[c] = withoutInterest[c];
                continue;
            }

            income[c] = lastStateContract.Value;
            var subcontracts2 = c.Contracts.Where(x => x.Date <= lastStateContract.Date);

            // Only movements dated from the base state's date up to the last State's date count,
            // and both ends are included.
            withoutInterest[c] += subcontracts2
                .Where(c => c.Type == SYTEVIASubContractDto.ContractType.Add && SyteviaConstants.GetRequiredStateKeysEvaluation(c.Type).Contains(c.State.Key) && c.Date >= (lastButOneStateContract?.Date ?? DateTime.MinValue))
                .Sum(c => c.Value);

            // Unlike GetEvaluation, Withdraws here reduce the base rather than add to income.
            withoutInterest[c] -= subcontracts2
                .Where(c => c.Type == SYTEVIASubContractDto.ContractType.Withdraw && SyteviaConstants.GetRequiredStateKeysEvaluation(c.Type).Contains(c.State.Key) && c.Date >= (lastButOneStateContract?.Date ?? DateTime.MinValue))
                .Sum(c => c.Value);
        }
        if (withoutInterest.Sum(x => x.Value) == decimal.Zero)
        {
            return decimal.Zero;
        }

        return (income.Sum(x => x.Value) / withoutInterest.Sum(x => x.Value) - decimal.One) * 100;
    }

    /// <summary>
    /// Builds a series of balances for each contract passed by Filter. The series starts with a
    /// point at the contract date, then adds one point per qualifying subcontract holding the
    /// running balance after it.
    /// </summary>
    public List<AbsoluteValueList> GetAbsoluteValue(SYTEVIAGroupedContractDto contractDto)
    {
        var result = new List<AbsoluteValueList>();

        var first = Filter(contractDto.Contracts);
        foreach (var c in first)
        {
            var contractValues = new List<AbsoluteValueDto>();
            // A contract in state SMLOUVA_UKONCENA starts its series at zero instead of its
            // initial value.
            decimal tmpValue = c.State.Key == "SMLOUVA_UKONCENA" ? 0 : c.InitialValue;
            contractValues.Add(new AbsoluteValueDto(c.Date, tmpValue, null));


            // Subcontracts need a required state key for their type and are sorted by date before
            // being passed through Filter.
            var second = Filter(c.Contracts
                .Where(x => SyteviaConstants.GetRequiredStateKeys(x.Type).Any(y => y == x.State.Key))
                .OrderBy(x => x.Date).ToList()
            );
            foreach (var sc in second)
            {
                switch (sc.Type)
                {
                    // A State replaces the running balance, while Add and Withdraw adjust it.
                    // Example: a start of 1000, then Add 200, State 1150 and Withdraw 100, gives
                    // the points 1000, 1200, 1150 and 1050.
                    case SYTEVIASubContractDto.ContractType.State:
                        tmpValue = sc.Value;
                        break;
                    case SYTEVIASubContractDto.ContractType.Add:
                        tmpValue += sc.Value;
                        break;
                    case SYTEVIASubContractDto.ContractType.Withdraw:
                        tmpValue -= sc.Value;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                contractValues.Add(new AbsoluteValueDto(sc.Date, tmpValue, sc.Type));
            }
            result.Add(new AbsoluteValueList(c, contractValues));
        }
        return result;
    }

    /// <summary>
    /// With onlyActive, the returned group is changed in place: its contract list and each
    /// contract's subcontract list are replaced by their Filter results. A null group, or
    /// onlyActive set to false, returns the loaded group as it is.
    /// </summary>
    public SYTEVIAGroupedContractDto GetGroupedContract(ContractType contractType, bool onlyActive, bool useTransactionFind = true)
    {
        // Two arguments bind to the two-parameter overload, because C# prefers the candidate that
        // needs no default argument, so this call does not recurse.
        var group = GetGroupedContract(contractType, useTransactionFind);
        if (!onlyActive || group == null)
        {
            return group;
        }

        group.Contracts = Filter(group.Contracts).Select(x =>
        {
            x.Contracts = Filter(x.Contracts);
            return x;
        }).ToList();

        return group;
    }

    public SYTEVIAGroupedContractDto GetGroupedContract(ContractType contractType, bool useTransactionFind = true)
    {
        // The lookup code is the upper-cased type name plus _SMLOUVA, so Gold gives GOLD_SMLOUVA.
        // The method returns null when GetContracts yields nothing.
        return GetContracts(new[] { contractType.ToString().ToUpper() + "_SMLOUVA" }).FirstOrDefault();
    }

    public List<EvaluationList> GetEvaluationHistory(ContractType contractType)
    {
        // This call also binds to the two-parameter overload, so the group reaches Calc without
        // being narrowed by Filter.
        var group = GetGroupedContract(contractType, true);
        var result = Calc(group);
        return result.ToList();
    }
}
