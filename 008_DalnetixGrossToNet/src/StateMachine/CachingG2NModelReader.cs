/*
 * Wraps the base model reader with a cache. GetPersisted remembers the requested id and serves the
 * state model through CacheKey, expiring after IntervalMinutes. RefreshCache reloads the last
 * remembered id and writes it back under the same key.
 */
using System;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.StateMachine;
using Welvolor.StateMachine;

namespace Dalnetix.GrossToNet.StateMachine
{
	public class CachingG2NModelReader : G2NModelReader, ICachingModelReader
	{
		public ICacheService CacheService { get; set; }
		public string CacheKey { get; set; }

		/// <summary>
		/// Interval period for cache in minutes
		/// </summary>
		public int IntervalMinutes { get; set; } = 60; //1hour = 60 minutes

		private volatile object _lastId;

		public override IStateModel GetPersisted(object id)
		{
			_lastId = id;
			var ls= () => base.GetPersisted(id);
			return CacheService.GetOrCreate(CacheKey, ls, DateTime.UtcNow.AddMinutes(IntervalMinutes));
		}

		public void RefreshCache()
		{
			var id = _lastId;
			// Nothing has been read yet, so there is no id to reload.
			if(id==null) 
				return;
			var g2n = base.GetPersisted(id);
			CacheService.Add(g2n, CacheKey, DateTime.UtcNow.AddMinutes(IntervalMinutes));
		}
	}
}
