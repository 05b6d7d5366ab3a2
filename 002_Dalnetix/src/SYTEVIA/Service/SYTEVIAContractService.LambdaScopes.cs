/*
 * Predicate holders whose fields carry values from an enclosing method, and whose methods test
 * contract values, commission tuples, to-do rows, state types and print templates against those
 * values. Each field is read when a method runs, not when the holder is built. So the fields must
 * be assigned before a method is used as a filter, and later calls see any later changes to them.
 * Some holders point at others: FieldPairScope and FieldScope read the contract from a
 * ContractScope, and CommissionIndexScope reads the commission list from a CommissionScope.
 */
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.SYTEVIA.Service.Contract;



namespace Dalnetix.SYTEVIA.Service
{
    public partial class SYTEVIAContractService : IJOIContractService
    {

        private sealed partial class ContractScope
        {
            /// <summary>
            /// Must be non-null when IsAmountField runs, because only its Type is null-guarded.
            /// </summary>
            public global::Dalnetix.Contract.Service.Contract.Dto.ContractDto contract;

            /// <summary>
            /// Matches the value whose field key is CF_M_CASTKA and whose type Id equals the
            /// contract's type Id. Both sides use ?., so a value without Type matches a contract
            /// without Type, while a value without Field never matches.
            /// </summary>
            internal bool IsAmountField(global::Dalnetix.Contract.Service.Contract.Dto.ContractValueDto f)
            {
                if (f.Field?.Key == "CF_M_CASTKA"
                    && f.Type?.Id == contract.Type?.Id)
                {
                    return true;
                }
                return false;
            }
        }

        private sealed class ContractValueScope
        {
            public ContractValueScope()
            {
            }

            public global::Dalnetix.Contract.Service.Contract.Dto.ContractValueDto contractValue;

            /// <summary>
            /// Two values count as the same only when field key, contract Id and type Id all agree.
            /// Null on both sides of a pair compares equal, so two values with no Contract match on
            /// that part.
            /// </summary>
            internal bool IsSameValue(global::Dalnetix.Contract.Service.Contract.Dto.ContractValueDto f)
            {
                if (f.Field?.Key == contractValue.Field?.Key
                    && f.Contract?.Id == contractValue.Contract?.Id)
                {
                    return f.Type?.Id == contractValue.Type?.Id;
                }
                return false;
            }
        }

        private sealed class FieldPairScope
        {
            public FieldPairScope()
            {
            }

            public global::System.Tuple<string, string> tuple;

            public SYTEVIAContractService.ContractScope contractScope;

            /// <summary>
            /// Item2 is the field key looked up on the parent contract's type.
            /// contractScope.contract.ParentContract must be set, because it is read without a null
            /// check.
            /// </summary>
            internal bool IsParentTypeField(global::Dalnetix.Contract.Service.Contract.Dto.ContractValueDto f)
            {
                if (f.Field?.Key == tuple.Item2
                    && f.Type?.Id == contractScope.contract.ParentContract.Type?.Id)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Item1 is checked against the contract's own type, the counterpart of
            /// IsParentTypeField.
            /// </summary>
            internal bool IsTypeField(global::Dalnetix.Contract.Service.Contract.Dto.ContractValueDto f)
            {
                if (f.Field?.Key == tuple.Item1
                    && f.Type?.Id == contractScope.contract.Type?.Id)
                {
                    return true;
                }
                return false;
            }
        }

        private sealed class FieldScope
        {
            public FieldScope()
            {
            }

            public global::System.Tuple<string, string> tuple;

            public SYTEVIAContractService.ContractScope contractScope;

            /// <summary>
            /// Same test as FieldPairScope.IsTypeField, with Item1 matched against the contract's
            /// own type.
            /// </summary>
            internal bool IsTypeField(global::Dalnetix.Contract.Service.Contract.Dto.ContractValueDto f)
            {
                if (f.Field?.Key == tuple.Item1
                    && f.Type?.Id == contractScope.contract.Type?.Id)
                {
                    return true;
                }
                return false;
            }
        }

        private sealed class CommissionScope
        {
            public CommissionScope()
            {
            }

            public System.Guid contractId;

            public string commissionType;

            public SYTEVIAContractService service;

            public System.DateTime commissionDate;

            /// <summary>
            /// Indexed by CommissionIndexScope.i.
            /// </summary>
            public System.Collections.Generic.List<Dalnetix.SYTEVIA.Service.Contract.Dto.RamcovaSmlouva> commissions;

            /// <summary>
            /// Only the keys are consulted here, by IsNotProfitingContract.
            /// </summary>
            public System.Collections.Generic.Dictionary<System.Guid, System.Guid> provizniSmlouvy;

            public System.Action<Dalnetix.Core.Utils.Tuple<System.Guid, decimal, System.Guid, System.Guid, string, bool>> logExisting;

            internal void LogExistingCommission(
                Dalnetix.Core.Utils.Tuple<System.Guid, decimal, System.Guid, System.Guid, string, bool>
                    c)
            {
                // service must be set, because the tuple is turned into text by its
                // SerializeArgument before logging.
                Log.Information("Existing commission " + service.SerializeArgument(c));
            }

            internal bool IsNotProfitingContract(System.Guid s)
            {
                // A Guid absent from provizniSmlouvy gives true and one present as a key gives
                // false, so used as a filter it drops the profiting contracts.
                return !provizniSmlouvy.Keys.Contains(s);
            }
        }

        private sealed class CommissionIndexScope
        {
            public CommissionIndexScope()
            {
            }

            /// <summary>
            /// i is read on every call, so advancing it in a loop retargets both predicates. It
            /// must stay within commissions or the list indexer throws.
            /// </summary>
            public int i;

            public SYTEVIAContractService.CommissionScope commissionScope;

            /// <summary>
            /// IsCurrentAgent and IsCurrentAgentCommission both compare the tuple's OZ_Id with that
            /// of commissions[i] and return the same result.
            /// </summary>
            internal bool IsCurrentAgent(Dalnetix.Core.Utils.Tuple<System.Guid, decimal, System.Guid, System.Guid, string, bool> c)
            {
                return c.OZ_Id == commissionScope.commissions[i].OZ_Id;
            }

            internal bool IsCurrentAgentCommission(Dalnetix.Core.Utils.Tuple<System.Guid, decimal, System.Guid, System.Guid, string, bool> c)
            {
                return c.OZ_Id == commissionScope.commissions[i].OZ_Id;
            }
        }

        private sealed class ProfitingContractScope
        {
            public ProfitingContractScope()
            {
            }

            public System.Guid provizni;

            public System.Func<Dalnetix.Core.Utils.Tuple<System.Guid, decimal, System.Guid, System.Guid, string, bool>,
                bool> predicate;

            internal bool IsOtherContract(Dalnetix.Core.Utils.Tuple<System.Guid, decimal, System.Guid, System.Guid, string, bool> c)
            {
                // Complement of IsSameContract: true for tuples whose ProfitingContractId differs
                // from provizni.
                return !c.ProfitingContractId.Equals(provizni);
            }

            internal bool IsSameContract(Dalnetix.Core.Utils.Tuple<System.Guid, decimal, System.Guid, System.Guid, string, bool> c)
            {
                // IsSameContract and IsProfitingContract give identical results for the same
                // tuple.
                return c.ProfitingContractId == provizni;
            }

            internal bool IsProfitingContract(Dalnetix.Core.Utils.Tuple<System.Guid, decimal, System.Guid, System.Guid, string, bool> c)
            {
                return c.ProfitingContractId == provizni;
            }
        }

        private sealed class CommissionItemScope
        {
            public CommissionItemScope()
            {
            }

            public Dalnetix.Core.Utils.Tuple<System.Guid, decimal, System.Guid, System.Guid, string, bool> com;

            internal bool IsSameAgent(Dalnetix.SYTEVIA.Service.Contract.Dto.RamcovaSmlouva s)
            {
                // Links a RamcovaSmlouva to the commission tuple com through a shared OZ_Id.
                return s.OZ_Id == com.OZ_Id;
            }
        }

        private sealed class ManagersScope
        {
            public ManagersScope()
            {
            }

            public System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.List<System.Guid>>
                managers;

            /// <summary>
            /// Recalculation is needed when there are no commissions yet, or when the ziskatel,
            /// brutto or netto record changed after the earliest commission change. Otherwise it is
            /// needed only when the commission count differs from the number of managers listed for
            /// the ziskatel. managers must hold ZiskatelId, or the indexer throws.
            /// </summary>
            internal bool NeedsRecalculation(Dalnetix.SYTEVIA.Service.Contract.StavCommissionTodo c)
            {
                // Example: with CommissionsCount 2, no CommissionsMinChangedate and
                // managers[ZiskatelId] holding 3 Ids, none of the date tests can fire, so the
                // result is 2 != 3, which is true. With 2 Ids it is false.
                if (c.CommissionsCount != 0
                    && !(c.CommissionsMinChangedate.HasValue && c.ZiskatelChangedate > c.CommissionsMinChangedate)
                    && !(c.CommissionsMinChangedate.HasValue && c.BruttoChangedate > c.CommissionsMinChangedate)
                    && !(c.CommissionsMinChangedate.HasValue && c.NettoChangedate > c.CommissionsMinChangedate))
                    return c.CommissionsCount != managers[c.ZiskatelId].Count;
                return true;
            }
        }

        private sealed class TodoScope
        {
            public TodoScope()
            {
            }

            public Dalnetix.SYTEVIA.Service.Contract.StavCommissionTodo row;

            internal bool IsSameTodo(Dalnetix.SYTEVIA.Service.Contract.StavCommissionTodo c)
            {
                // Rows match by Id alone, and other columns are ignored.
                return c.Id == row.Id;
            }
        }

        private sealed class StateKeysScope
        {
            public StateKeysScope()
            {
            }

            public string inputStateKeys;

            public string outputStateKey;

            internal bool IsOutputState(DramerexType s)
            {
                // Exact, case-sensitive match of the type key against outputStateKey;
                // inputStateKeys plays no part here.
                return s.Key == outputStateKey;
            }
        }

        private sealed class TemplateNameScope
        {
            public TemplateNameScope()
            {
            }

            public string emailTemplateName;

            internal bool IsEmailTemplate(PrintTemplate t)
            {
                // Exact, case-sensitive name match; a null emailTemplateName matches only
                // templates whose Name is null.
                return t.Name == emailTemplateName;
            }
        }
    }
}
