/*
 * Keeps an NHibernate session scope open for each request. The inherited SessionScope is opened
 * before the rest of the pipeline runs and closed in a finally block, so it closes even when later
 * middleware throws.
 */
using System;
using System.Threading.Tasks;
using Dalnetix.Core;
using Microsoft.AspNetCore.Http;
using NHibernate;
using Serilog;
using Spring.Data.NHibernate.Support;

namespace Dalnetix.AspNetCore.Middlewares
{
    public class OpenSessionInView : SessionScope
    {

        private static readonly ILogger Log = Serilog.Log.ForContext<OpenSessionInView>();

        private readonly RequestDelegate _next;

        public OpenSessionInView(RequestDelegate next) : base(ServiceLocator.Locator.Get<ISessionFactory>("NHibernateSessionFactory"), false)
        {
            _next = next;
        }
        
        public async Task Invoke(HttpContext context)
        {
            // The id only links the opening and closing log entries.
            var id = Guid.NewGuid();
            try
            {
                Log.Debug("Opening session {Id}", id);
                base.Open();
                await _next(context);
            }
            finally
            {
                Log.Debug("Closing session {Id}", id);
                base.Close();
            }
        }
    }
}
