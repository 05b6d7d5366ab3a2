/*
 * Runs an order transition from a presentation workflow step. It reads OrderId, OrderAction and
 * the optional UserId and ConfirmationKey from the execution context data, loads the order and
 * performs the available action whose code matches. When a known user is given, the work runs
 * inside that user's scope, which is disposed in finally. Missing input, an unknown order, an
 * unavailable action, order-service error messages and exceptions all come back as Fail results
 * with a message, not as thrown exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.ActivityCR.Service.CLM
{
  /// <summary>
  /// Executes a transition on an order (TOrder) from the CR workflow.
  /// The order is resolved from the order id in the execution context data; the action code is matched
  /// against the order's currently available actions, so the workflow only drives transitions the order
  /// model allows in its current state.
  /// </summary>
  public class OrderTransitionAction : BaseAction
  {
    private static readonly ILogger Log = Serilog.Log.ForContext<OrderTransitionAction>();

    public IManageOrderService OrderService { get; set; }

    public ISecurityService SecurityService { get; set; }

    public IUserScopeFactory UserScopeFactory { get; set; }

    public OrderTransitionAction()
    {
      Id = "OrderTransition";
    }

    public override PresentationActionResultDto Execute(string name, IPresentationExecutionContext ctx)
    {
      IDictionary<string, object> data = ctx != null ? ctx.Data : null;
      Guid orderId;
      // Guid.Empty is rejected the same way as a missing or unparsable id.
      if (!TryGetGuid(data, "OrderId", out orderId) || orderId == Guid.Empty)
      {
        return Fail("OrderId is required.");
      }

      string orderAction = GetString(data, "OrderAction");
      if (string.IsNullOrWhiteSpace(orderAction))
      {
        return Fail("OrderAction is required.");
      }

      // The order actions run under the security scope of the acting order user.
      IUserScope userScope = null;
      Guid userId;
      // A missing, unparsable or unknown user is not an error, and the transition then runs
      // without a user scope.
      if (TryGetGuid(data, "UserId", out userId) && userId != Guid.Empty)
      {
        UserDto user = SecurityService.GetUser(userId);
        if (user != null)
        {
          // The static factory is replaced with this action's factory before the scope is created,
          // so the change stays for every later user of BaseUserScopeFactory.Factory.
          BaseUserScopeFactory.Factory = UserScopeFactory;
          userScope = BaseUserScopeFactory.Factory.CreateScope(user);
        }
      }

      try
      {
        TransferOrderDto order = OrderService.GetOrder(orderId, true, false);
        if (order == null)
        {
          return Fail($"Order {orderId} not found.");
        }

        // Codes match case-insensitively and the first match wins; a null action list counts as no
        // match.
        ActionDto action = order.AvailableActions?.FirstOrDefault(
            a => string.Equals(a.Code, orderAction, StringComparison.OrdinalIgnoreCase));
        if (action == null)
        {
          return Fail($"Action '{orderAction}' is not available for order {orderId} in its current state.");
        }

        string confirmationKey = GetString(data, "ConfirmationKey");
        ActionResultDto result = OrderService.PerformAction(action.Id, order, true, null, confirmationKey, null, null);

        // The result dictionary is built even for a null result, with null Result and State and
        // IsValid false.
        PresentationActionResultDto res = PresentationActionResultDto.Create(new Dictionary<string, object>
        {
          ["OrderId"] = orderId,
          ["Action"] = orderAction,
          ["Result"] = result?.Result.ToString(),
          ["State"] = result?.Order?.State?.Name,
          ["IsValid"] = result?.IsValid ?? false,
        });

        // Error messages from the order service turn the result into Fail while keeping the result
        // data.
        if (result?.ErrorMessages != null && result.ErrorMessages.Count > 0)
        {
          res.Result = OperationResultDto.OpResult.Fail;
          res.ErrorMessages = new List<string>(result.ErrorMessages);
        }

        return res;
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Order {OrderId} transition {Action} failed", orderId, orderAction);
        // The exception message is returned to the caller as well as logged.
        return Fail("Order transition failed: " + ex.Message);
      }
      finally
      {
        if (userScope != null) userScope.Dispose();
      }
    }

    public override void SetExpressions(IDictionary<string, string> exps)
    {
      //Nothing.
    }

    public override void SetParameters(IDictionary<string, object> pars)
    {
      //Nothing.
    }

    /// <summary>
    /// Nothing is merged, because Execute reads the context data directly.
    /// </summary>
    protected override Dictionary<string, object> MergeParameters(IPresentationExecutionContext ctx)
    {
      return new Dictionary<string, object>();
    }

    private static PresentationActionResultDto Fail(string message)
    {
      return new PresentationActionResultDto()
      {
        Result = OperationResultDto.OpResult.Fail,
        ErrorMessages = new List<string>() { message },
      };
    }

    private static string GetString(IDictionary<string, object> data, string key)
    {
      if (data != null && data.TryGetValue(key, out object value) && value != null)
      {
        return value.ToString();
      }
      return null;
    }

    /// <summary>
    /// Any value whose ToString parses as a Guid is accepted, so Guid objects and Guid strings both
    /// work; on failure value is Guid.Empty.
    /// </summary>
    private static bool TryGetGuid(IDictionary<string, object> data, string key, out Guid value)
    {
      value = Guid.Empty;
      string raw = GetString(data, key);
      return !string.IsNullOrWhiteSpace(raw) && Guid.TryParse(raw, out value);
    }
  }
}
