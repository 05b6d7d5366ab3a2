/*
 * Maps exceptions from later pipeline components to status codes. A cancellation becomes 499 and
 * UnauthorizedAccessException becomes 401, each with a JSON error body for AJAX requests. Any
 * other exception increments a Prometheus counter, sets 500 and is rethrown for outer handlers. As
 * an IMiddleware, it must be registered in the service container.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Dalnetix.AspNetCore.Extensions;
using Microsoft.AspNetCore.Http;
using Prometheus;

namespace Dalnetix.AspNetCore.Middlewares
{
    public class LoggingMiddleware : IMiddleware
    {

        private static readonly Counter ExceptionCount = Metrics.CreateCounter("unhandled_exception_count", "Number of internal server errors.");

        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            try
            {
                await next(context);

            }
            catch (OperationCanceledException)
            {
                await SendResponse(context, 499, "Client has closed request");
            }
            catch (UnauthorizedAccessException e)
            {
                await SendResponse(context, 401, e.Message);
            }
            catch (Exception)
            {
                ExceptionCount.Inc();
                context.Response.StatusCode = 500;
                throw;
            }
        }

        private static async Task SendResponse(HttpContext context, int statusCode, string message)
        {
            context.Response.StatusCode = statusCode;
            // Non-AJAX requests get only the status code, with no body.
            if (context.Request.IsAjax())
            {
                context.Response.ContentType = "application/json";

                await context.Response.WriteAsync(JsonSerializer.Serialize(new
                {
                    error = true,
                    message
                }), Encoding.UTF8);
            }
        }
    }
}
