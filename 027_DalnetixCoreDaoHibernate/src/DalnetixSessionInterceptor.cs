/*
 * An NHibernate interceptor that rewrites entity state in place before it is written. On insert
 * (OnSave) and on dirty flush (OnFlushDirty), it replaces Guid.Empty and any DateTime earlier than
 * the year 1800 with null. Both hooks return true, which tells NHibernate the state array was
 * changed. IsTransient treats a BaseObject as new when its Id is empty and defers to the base
 * interceptor for every other entity.
 */
using System;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using NHibernate;
using NHibernate.Engine;
using NHibernate.Persister.Entity;
using NHibernate.Type;
using Serilog;

namespace Dalnetix.Core.Dao.Hibernate
{
	public class DalnetixSessionInterceptor: EmptyInterceptor
	{
		private static readonly ILogger log = Log.ForContext<DalnetixSessionInterceptor>();

		public override bool OnFlushDirty(object entity, object id,
		                                  object[] currentState, object[] previousState, string[] propertyNames,
		                                  IType[] types)
		{
			MinValueToNull(currentState, types);
			GuidEmptyToNull(currentState, types);

			return true;
		}

		public override bool? IsTransient(object entity)
		{
			var obj = entity as BaseObject;

			if (obj != null)
			{
				if (log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
				{
					log.Debug("---- IsTransient {0}, {1}", obj.GetType().Name, obj.Id); 
				}
				// Only an empty Id counts as unsaved, so an entity with an assigned Id is treated
				// as persistent even when no row for it exists yet.
				return obj.Id == Guid.Empty;
			}

			return base.IsTransient(entity);
		}

		public override bool OnSave(object entity, object id, object[] state, string[] propertyNames, IType[] types)
		{
			MinValueToNull(state, types);
			GuidEmptyToNull(state, types);

			return true;
		}


		private static void GuidEmptyToNull(object[] state, IType[] types)
		{
			int i = 0;

			// state and types are read by the same index i, so they must be the parallel arrays
			// NHibernate passes in; a null value is left as it is.
			foreach (var timestampType in types)
			{
				if (timestampType.ReturnedClass == typeof(System.Guid) && state[i] != null)
				{
					var stamp = (System.Guid)state[i];

					if (stamp.Equals(System.Guid.Empty))
					{
						state[i] = null;
					}
				}

				i++;
			}
		}

		private static void MinValueToNull(object[] state, IType[] types)
		{
			int i = 0;
			foreach (var timestampType in types)
			{
				if (timestampType.ReturnedClass == typeof(System.DateTime) && state[i] != null)
				{
					var stamp = (System.DateTime)state[i];
					// DateTime.MinValue, for example, falls below this cutoff and becomes null;
					// HibernateDao.sqlMinDate uses the same cutoff.
					if (stamp.CompareTo(new System.DateTime(1800, 1, 1)) < 0)
					{
						state[i] = null;
					}
				}

				i++;
			}
		}

	}
}
