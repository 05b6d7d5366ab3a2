/*
 * Works out the number for a transfer order in a fixed order of precedence: the calculator's own
 * numbering if it provides one, then the number passed in, then a number built from the current
 * time and the owner's PersonalNo.
 */
namespace Dalnetix.TOrder.Service.StateMachine;
using System;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TransferOrder.Common;

public class OrderNumberGenerator
{
    private readonly ISecurityService _securityService;

    public OrderNumberGenerator(ISecurityService securityService)
    {
        _securityService = securityService;
    }

    public string Get(string orderNumber, Guid institutionId, Guid ownerId)
    {
        // The calculator registered as "CalculationManager" takes precedence over any number
        // passed in, but only when it implements IOrderNumbering.
        IOrderNumbering violationCalculator = Locator.Get<ICalculationManager>("CalculationManager").Calculator as IOrderNumbering;
        if (violationCalculator != null)
        {
            return violationCalculator.GetOrderNumber(institutionId);
        }

        if (!string.IsNullOrEmpty(orderNumber))
        {
            return orderNumber;
        }

        var user = _securityService.GetUser(ownerId);
        // The result looks like "240315-142501123_" followed by the PersonalNo; if no user is
        // found, the text after the underscore is empty.
        return DateTime.Now.ToString("yyMMdd-HHmmssfff") + "_" + (user != null ? user.PersonalNo : "");
    }
}
