/*
 * Lets an action attach a transfer order to the current request; once the result has been written
 * with status 200 and no exception, the order is passed to the shared OrderHelper.
 */
#region using

using Dalnetix.Core.ServiceLocator;
using Dalnetix.TOrder.Service.Contract.Dto;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Filters;
using System;
using WebClient.Mobile.Helper;
#endregion

namespace WebClient.Mobile.Common.Helper;

public class OrderCheckAttribute : ActionFilterAttribute
{
    /// <summary>
    /// Stores the order under a fixed Items key with Add, so calling this twice in one request
    /// throws.
    /// </summary>
    public static void Add(HttpContext ctx, TransferOrderDto dto)
    {
        ctx.Items.Add("__OrderCheck__", dto);
    }



    public override void OnResultExecuted(ResultExecutedContext filterContext)
    {
        HttpContext ctx = filterContext.HttpContext;
        // Failed or non-200 results skip the hand-off, so the stored order is never added.
        if (filterContext.Exception == null && filterContext.HttpContext.Response.StatusCode == 200)
        {
            var newDto = Get(ctx);
            OrderHelper helper = ServiceLocator.Locator.Get<OrderHelper>();
            if (newDto != null)
            {
                helper.Add(newDto);
            }
        }
        base.OnResultExecuted(filterContext);
    }

    public static TransferOrderDto Get(HttpContext ctx)
    {
        return ctx.Items["__OrderCheck__"] as TransferOrderDto;
    }
}
