/*
 * Writes change-log entries around intercepted calls whose first argument is an IChangeLogObject.
 * Each entry is a ChangeLog header plus ChangeLogColumn rows, for updates, inserts and forced
 * deletes. Other calls, and objects whose BeTypeNumber is on the settings' disabled list, proceed
 * without logging. Updates come from comparing the object's GetChangeLogs entries with the dirty
 * properties the current NHibernate session reports, and they are saved before the call runs. An
 * object with an empty Id and no dirty properties is logged as an insert after the call runs.
 */
using AopAlliance.Intercept;
using Welvolor.Spring;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Settings;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using Serilog;
using Spring.Data.NHibernate;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using Dalnetix.ModuleSettings;

namespace Dalnetix.Common.Service.Attributes
{
    [DebuggerStepThrough]
    public class ChangeLogAdvice : IMethodInterceptor
    {
        public ISessionFactory SessionFactory { get; set; }

        public IChangeLogDao ChangeLogDao { get; set; }

        public IChangeLogColumnDao ChangeLogColumnDao { get; set; }

        public ChangeLogSettingsProvider SettingsProvider { get; set; }

        protected object Proceed(IMethodInvocation invocation)
        {
            return AsyncInterceptorHelper.Invoke(invocation, false);
        }

        public object Invoke(IMethodInvocation invocation)
        {
            // Only the first argument is inspected; null or any other type passes straight
            // through.
            var obj = invocation.Arguments[0] as IChangeLogObject;
            if (obj == null)
            {
                return Proceed(invocation);
            }

            if (SettingsProvider.Settings.DisabledBeTypeLogList.Contains(obj.BeTypeNumber))
            {
                return Proceed(invocation);
            }

            // The method name is matched by an ordinal, case-sensitive "Delete" prefix. The delete
            // is logged only when the method itself carries ForceLogAttribute, and the log is
            // written before the delete runs.
            if (invocation.Method.Name.StartsWith("Delete", StringComparison.Ordinal))
            {
                if (invocation.Method.IsDefined(typeof(ForceLogAttribute), false))
                {
                    LogDelete(obj);
                }
                return Proceed(invocation);
            }

            // True lets a session be created when none is bound. The dirty properties come back as
            // a map from property name to old value, as the lookups below read it.
            var s = SessionFactoryUtils.DoGetSession(SessionFactory, true);

            var dirtyProps = s.GetDirtyProperties(obj, obj.Id);

            if (dirtyProps.Any())
            {
                var log = new ChangeLog();
                var logCols = new List<ChangeLogColumn>();
                log.RecordId = obj.Id;
                log.TableId = obj.BeTypeNumber;
                log.ChangeType = ChangeType.UPDATE;
                foreach (var elem in obj.GetChangeLogs())
                {
                    object dirtyOldValue = null;

                    // The ONLY_NEW marker skips the dirty lookup and logs an empty old value, so
                    // new value "abc" gives OldValue "" and NewValue "abc". Other entries are
                    // logged only when their property is dirty.
                    if(elem.PropertyName == "ONLY_NEW")
                    {
                        dirtyOldValue = string.Empty;
                    }
                    else if (!dirtyProps.ContainsKey(elem.PropertyName))
                    {
                        continue;
                    }

                    if(dirtyOldValue == null)
                    {
                        dirtyOldValue = dirtyProps[elem.PropertyName];
                    }

                    var oldBaseObj = dirtyOldValue as BaseObject;
                    var newBaseObj = elem.NewValue as BaseObject;

                    // Pairs where both sides are blank are dropped: DateTime.MinValue over null,
                    // null or 0 decimal over null or 0, and null or empty string over null or
                    // empty. Old null with new 0m is skipped; old 0m with new 5m is logged.
                    if (((elem.NewValue is DateTime) && ((DateTime)elem.NewValue) == DateTime.MinValue && dirtyOldValue == null)
                        || ((elem.NewValue == null || ((elem.NewValue is decimal) && ((decimal)elem.NewValue) == decimal.Zero)) && (dirtyOldValue == null || (dirtyOldValue is decimal && (decimal)dirtyOldValue == decimal.Zero)))
                        || ((elem.NewValue == null || (elem.NewValue is string && string.IsNullOrEmpty((string)elem.NewValue))) && (dirtyOldValue == null || (dirtyOldValue is string && string.IsNullOrEmpty((string)dirtyOldValue))))
                    )
                    {
                        continue;
                    }
                    // Column names are cut to 100 characters. Null is written as "Null" and an
                    // entity as its Id; OldId and NewId carry entity Ids, or Guid.Empty for plain
                    // values.
                    logCols.Add(new ChangeLogColumn()
                    {
                        ColumnName = (elem.ColumnName.Length <= 100 ? elem.ColumnName : elem.ColumnName.Substring(0, 100)),
                        OldValue = HandleBaseObjValue(dirtyOldValue == null ? "Null" : (oldBaseObj == null ? dirtyOldValue : oldBaseObj.Id)),
                        NewValue = HandleBaseObjValue(elem.NewValue == null ? "Null" : (newBaseObj == null ? elem.NewValue : newBaseObj.Id)),
                        OldId = oldBaseObj != null ? oldBaseObj.Id : Guid.Empty,
                        NewId = newBaseObj != null ? newBaseObj.Id : Guid.Empty
                    });
                }

                // If every entry was filtered out, no header is saved.
                if (logCols.Count == 0)
                {
                    return Proceed(invocation);
                }

                // The header is saved first so each column can reference the instance that Save
                // returns.
                log = ChangeLogDao.Save(log);
                foreach (var c in logCols)
                {
                    c.ChangeLog = log;
                    ChangeLogColumnDao.Save(c);
                }
            }
            else if (obj.Id == Guid.Empty)
            {
                // The call runs first and the log reads obj.Id afterwards. If the call throws,
                // nothing is logged.
                var returnVal = Proceed(invocation);
                var insertLogs = obj.GetInsertLogs();
                if (insertLogs != null && insertLogs.Any())
                {
                    var log = ChangeLogDao.Save(new ChangeLog()
                    {
                        RecordId = obj.Id,
                        TableId = obj.BeTypeNumber,
                        ChangeType = ChangeType.INSERT
                    });
                    foreach (var l in insertLogs)
                    {
                        var baseObj = l.NewValue as BaseObject;
                        ChangeLogColumnDao.Save(new ChangeLogColumn()
                        {
                            ChangeLog = log,
                            ColumnName = (l.ColumnName.Length <= 100 ? l.ColumnName : l.ColumnName.Substring(0, 100)),
                            OldValue = "",
                            NewValue = HandleBaseObjValue(l.NewValue),
                            OldId = Guid.Empty,
                            NewId = baseObj != null ? baseObj.Id : Guid.Empty
                        });
                    }
                }
                return returnVal;
            }
            else
            {
                // An existing object with no dirty properties is not logged.
                return Proceed(invocation);
            }

            // Reached only by the update path, after its rows are saved.
            return Proceed(invocation);
        }

        /// <summary>
        /// Nothing is written for an empty Id or for no delete entries. Each entry's NewValue
        /// becomes the old side and the new side is left empty, the reverse of the insert layout.
        /// </summary>
        private void LogDelete(IChangeLogObject obj)
        {
            if (obj.Id == Guid.Empty)
            {
                return;
            }
            var deleteLogs = obj.GetDeleteLogs();
            if (deleteLogs == null || !deleteLogs.Any())
            {
                return;
            }
            var log = ChangeLogDao.Save(new ChangeLog()
            {
                RecordId = obj.Id,
                TableId = obj.BeTypeNumber,
                ChangeType = ChangeType.DELETE
            });
            foreach (var l in deleteLogs)
            {
                var baseObj = l.NewValue as BaseObject;
                ChangeLogColumnDao.Save(new ChangeLogColumn()
                {
                    ChangeLog = log,
                    ColumnName = (l.ColumnName.Length <= 100 ? l.ColumnName : l.ColumnName.Substring(0, 100)),
                    OldValue = HandleBaseObjValue(l.NewValue),
                    NewValue = "",
                    OldId = baseObj != null ? baseObj.Id : Guid.Empty,
                    NewId = Guid.Empty
                });
            }
        }

        /// <summary>
        /// Null becomes "Null" and an entity its Id. A DateTime is written to the minute, dropping
        /// seconds, and anything else uses ToString, so numbers follow the current culture. The
        /// update path already passes Ids, so the entity branch serves the insert and delete
        /// values.
        /// </summary>
        public static string HandleBaseObjValue(object obj)
        {
            if (obj == null)
            {
                return "Null";
            }
            var v = obj as BaseObject;
            if (v != null)
            {
                return v.Id.ToString();
            }
            else if (obj is DateTime)
            {
                var dobj = (DateTime)obj;
                return dobj.ToString("yyyy-MM-dd HH:mm");
            }
            else
            {
                return obj.ToString();
            }
        }
    }
}
