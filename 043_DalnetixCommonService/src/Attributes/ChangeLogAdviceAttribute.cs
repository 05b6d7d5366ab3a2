using System.Diagnostics;
using System.Reflection;
using AopAlliance.Intercept;
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Spring;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Settings;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using NHibernate;

namespace Dalnetix.Common.Service.Attributes
{
    /// <summary>
    /// Used as an advice for saving change logs
    /// </summary>
    [DebuggerStepThrough]
    public class ChangeLogAdviceAttribute : IMethodInterceptor
    {
		// ReSharper disable CoVariantArrayConversion
		/// <summary>
		/// Session factory
		/// </summary>
		public ISessionFactory SessionFactory { set; get; }

        /// <summary>
        /// Used to store change log records
        /// </summary>
        public IChangeLogDao ChangeLogDao { get; set; }

        /// <summary>
        /// Used to store change log records
        /// </summary>
        public IChangeLogColumnDao ChangeLogColumnDao { get; set; }

        /// <summary>
        /// Keeps the not logging module settings
        /// </summary>
        public ChangeLogSettingsProvider SettingsProvider { get; set; }

        protected object Proceed(IMethodInvocation invocation)
        {
            // The false flag is passed through unchanged on every path, so plain, excluded and
            // logged calls all proceed the same way.
            return AsyncInterceptorHelper.Invoke(invocation, false);
        }

        /// <summary>
        /// Handles log operations
        /// </summary>
        /// <param name="invocation">intercepted method object</param>
        /// <returns>method result</returns>
        public object Invoke(IMethodInvocation invocation)
        {
            //if changeLog entity is not found or saved object doesn't have any changes ignore log record save
            var obj = invocation.Arguments[0] as IChangeLogObject;
	        // Only the first argument is inspected; calls whose first argument is not an
	        // IChangeLogObject run without logging.
	        if (obj == null)
	        {
		        return Proceed(invocation);
	        }

            //We don't want to log the settings for log module
        	if (SettingsProvider.Settings.DisabledBeTypeLogList.Contains(obj.BeTypeNumber))
        	{
        		return Proceed(invocation);
        	}

            string forceLogType = "";
			       // When several ForceLog attributes are present, the last one returned wins;
			       // with none, forceLogType stays empty and insert logs are used.
			       foreach (var customAttr in invocation.Method.GetCustomAttributes(false))
			       {
					       var forceLogAttr = customAttr as ForceLogAttribute;
					       if (forceLogAttr != null)
                           {
                               forceLogType = forceLogAttr.LogType;
                           }
					           
			       }

            //find object changes
            List<ChangeLogElement> changes;
            // Changes are computed before the call proceeds, because the values they compare
            // against may no longer be readable once the service method has saved or deleted the
            // record.
            switch (forceLogType)
	        {
		        case "DELETE":
			        changes = obj.GetDeleteLogs();
			        break;
		        // Matching is exact and case-sensitive: only "DELETE", "Update" and "Insert" are
		        // recognized, and any other LogType value falls through to insert logs.
		        case "Update":
			        changes = obj.GetChangeLogs();
			        break;
		        case "Insert":
		        default:
			        changes = obj.GetInsertLogs();
                    break;
	        }	

            //call proceed service method
            var result = Proceed(invocation);

            // A null or empty change list writes no ChangeLog header at all, so no header is ever
            // stored without at least one column row.
            if (changes != null && changes.Any())
            {
                //save log
                var changeLog = this.ChangeLogDao.Save(new ChangeLog { RecordId = obj.Id, TableId = obj.BeTypeNumber, ChangeType = 0 });

                //save changeLog columns
                foreach (var cel in changes)
                {
	                // A value that is a BaseObject is logged by its Id, so references are stored
	                // as an identifier rather than as the whole object.
	                var resolvedObject = cel.NewValue as BaseObject;
	                this.ChangeLogColumnDao.Save(new ChangeLogColumn
		                                             {
			                                             ChangeLog = changeLog,
			                                             ColumnName = cel.ColumnName.Length <= 100 ? cel.ColumnName : cel.ColumnName.Substring(0, 100),
			                                             OldValue = "",
			                                             NewValue = ChangeLogAdvice.HandleBaseObjValue(resolvedObject?.Id ?? cel.NewValue),
			                                             OldId = Guid.Empty,
			                                             NewId = resolvedObject?.Id ?? Guid.Empty,
		                                             });
                }
            }

            return result;
        }
     }
}
