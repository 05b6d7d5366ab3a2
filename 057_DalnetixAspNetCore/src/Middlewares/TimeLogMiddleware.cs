/*
 * Measures handling time for requests that carry a PRIVONOR-Conn-Id header, reporting it in the
 * PRIVONOR-Exec-Time response header and a debug log entry. The stopwatch starts before the rest
 * of the pipeline runs and stops in an OnStarting callback. The time therefore covers work up to
 * the point the response headers are sent, not body streaming after that.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Serilog;

namespace Dalnetix.AspNetCore.Middlewares
{
    public class TimeLogMiddleware : IMiddleware
    {

        private static readonly ILogger Log = Serilog.Log.ForContext<TimeLogMiddleware>();

        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            if (context.Request.Headers.TryGetValue("PRIVONOR-Conn-Id", out var connId))
            {

                var startTime = new Stopwatch();
                startTime.Start();

                context.Response.OnStarting(SetResponseHeader, new State()
                {
                    Context = context,
                    Stopwatch = startTime,
                    ConnId = connId
                });
            }

            await next(context);
        }

        private Task SetResponseHeader(object state)
        {
            var st = (State) state;
            // A missing PRIVONOR-Start-Time header leaves the logged start time empty.
            st.Context.Request.Headers.TryGetValue("PRIVONOR-Start-Time", out var startTime);
            st.Stopwatch.Stop();
            Log.Debug("Request {Path} {ConnId} fired at {StartTime} took {Time} ms", st.Context.Request.Path, st.ConnId, startTime, st.Stopwatch.ElapsedMilliseconds);
            st.Context.Response.Headers["PRIVONOR-Exec-Time"] = st.Stopwatch.ElapsedMilliseconds.ToString();
            return Task.CompletedTask;
        }
        
        private struct State
        {
            public HttpContext Context;
            public Stopwatch Stopwatch;
            public string ConnId;
        }
    }
}
