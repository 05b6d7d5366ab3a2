/*
 * Decides whether a contract meets a precondition string made of clauses joined by '|', each
 * clause being a name and optional parameters after the first ':'. EvalCondition ANDs the clauses
 * and stops at the first false one. Each clause goes to one of three checks: membership of the
 * contract's type in a key list, an expression evaluated over the contract's form representation,
 * or a comparison of a custom field's change time with when the contract last entered a given
 * state. The contract, the data-owner user and the expression helper are fixed at construction and
 * shared by all checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects.StateMachine;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using Dalnetix.Common.Helpers;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Objects.StaticLists;
using Serilog;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract;

public class CoPreconditionHandler : IPreconditionHandler
{
    private ContractBO Contract { get; set; }
    private UserBO DataOwnerUser { get; set; }
    private SpringHelper SpringHelper { get; set; }

    public CoPreconditionHandler(ContractBO contract, UserBO dataOwnerUser)
    {
        Contract = contract;
        DataOwnerUser = dataOwnerUser;
        // The expression helper is resolved once per handler and reused for every EXPRESSION_TRUE
        // clause.
        SpringHelper = ServiceLocator.Locator.Get<SpringHelper>("SpringHelper");
    }
    
    private static readonly ILogger Log = Serilog.Log.ForContext<CoPreconditionHandler>();
    public bool EvalCondition(string precondition)
    {
        // A null or empty precondition imposes no condition and passes.
        if (string.IsNullOrEmpty(precondition))
            return true;

        string[] preconditions = precondition.Split('|');
        bool result = true;
        foreach (string eventPrecondition in preconditions)
        {
            // Splitting into at most two parts keeps any further ':' inside the parameters, e.g.
            // "IS_TYPE_IN:A,B" gives the name IS_TYPE_IN and the parameters "A,B"; a clause with
            // no ':' has null parameters.
            string[] precPair = eventPrecondition.Split(new char[]{':'}, 2);
            string parameters = precPair.Length > 1 ? precPair[1] : null;

            // A name that matches no case leaves the result as it was, so such a clause counts as
            // passing.
            switch (precPair[0])
            {
                case "IS_TYPE_IN":
                    result &= IsTypeIn(parameters);
                    break;
                case "NOT(IS_TYPE_IN)":
                    result &= !IsTypeIn(parameters);
                    break;
                case "EXPRESSION_TRUE":
                    result &= ExpressionTrue(parameters);
                    break;
                case "NOT(EXPRESSION_TRUE)":
                    result &= !ExpressionTrue(parameters);
                    break;
                case "FIELD_CHANGED":
                    result &= FieldChanged(parameters);
                    break;
                case "NOT(FIELD_CHANGED)":
                    // The negation is applied inside FieldChanged rather than here, so its early
                    // returns of true also hold for the negated form.
                    result &= FieldChanged(parameters, true);
                    break;
            }
            // Stops at the first failing clause, so later clauses and their lookups are not
            // evaluated.
            if (!result)
                break;
        }

        return result;
    }
    
    private bool IsTypeIn(string parameters)
    {
        if (Contract == null || Contract.Values.Type == null)
            return false;
        // Parameters are a comma-separated list of type keys with empty entries dropped, matched
        // exactly against the contract type's TypeKey.
        return parameters.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries).ToList()
            .Contains(Contract.Values.Type.TypeKey);
    }

    private bool ExpressionTrue(string parameters)
    {
        if (Contract == null)
            return false;
        
        // Custom fields are loaded lazily and cached on the contract, because
        // ContractToFormConverter.Convert iterates them. They come from the groupboxes visible to
        // the data owner's roles and are deduplicated by field definition id for new values and by
        // value id otherwise.
        if(Contract.CustomFields == null)
        {
            List<CoGroupboxVisibilityVO> groupVisibilities = CoGroupboxVisibilityBO.ListGroupboxesForContract(Contract.Values, DataOwnerUser.Roles);
            Contract.CustomFields = groupVisibilities.SelectMany(x => x.CoGroupbox.CoFields).DistinctBy(x => x.IsNew ? x.COField.Id : x.Id).ToList();
        }
        
        var formDto = ContractToFormConverter.Convert(Contract);
        object eval = SpringHelper.GetValueByExpressionEvaluator(formDto, parameters);
        // Only a boxed true counts; null or any non-bool result is false.
        return eval is bool evalBool && evalBool;
    }

    private bool FieldChanged(string parameters, bool not = false)
    {
        if (Contract == null)
            return false;
        
        // Parameters must be exactly "fieldKey,stateKey"; anything else is logged and fails the
        // clause in both the plain and negated forms.
        var valueParts = parameters.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
        if (valueParts.Length !=2)
        {
            Log.Error("Invalid parameters for FieldChanged precondition: " + parameters);
            return false;
        }

        var fieldKey = valueParts[0];
        var stateKey = valueParts[1];
            
        var state = CoStateTypeSL.Instance.getItemByKey(stateKey);
        if(state == null)
        {
            Log.Warning("State {Key} not found for FieldChanged precondition: {Parameters}", stateKey, parameters);
            // A missing state, field value or state history returns true before the negation is
            // applied, so the clause passes either way.
            return true;
        }
        
        var field = CoFieldBO.GetValueByKey(Contract.Values.Id, fieldKey);
        if(field == null)
        {
            Log.Warning("Field {Key} or its value in contract '{CoNumber}' not found for FieldChanged precondition: {Parameters}", fieldKey, Contract.Values.Number, parameters);
            return true;
        }
         
        // Uses the most recent time the contract entered that state. The field counts as changed
        // only when its change date is strictly later, so equal timestamps count as unchanged.
        var stateChangeDate = Contract.Values.States.Where(s => s.State.Id == state.Id).OrderByDescending(s => s.Date).FirstOrDefault();
        if(stateChangeDate == null)
        {
            Log.Warning("Contract '{CoNumber}' has not went through the state {StateName} for FieldChanged precondition: {Parameters}", Contract.Values.Number, state.DisplayName, parameters);
            return true;
        }
        var ischanged = field.ChangedDate > stateChangeDate.Date;
        return not ? !ischanged : ischanged;
    }
}
