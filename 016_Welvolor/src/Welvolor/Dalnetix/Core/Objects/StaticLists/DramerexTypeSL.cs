/*
 * Keeps one cached list of a TypeVO subtype for each static-list class, held in the shared cache
 * service under a key built from the runtime type. Each concrete list is a singleton created by
 * reflection through its protected constructor, which also registers it with StaticListRefresher.
 * Lookups by id, key or sort number scan List, loading it on a cache miss; Reload stores a fresh
 * load and Reset removes the entry so the next read reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Cache.Service.Contract;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Dalnetix.Core;

namespace welvolor.dalnetix.Core.Objects.StaticLists
{
	/// <summary>
	/// Shorthand for a list that is its own self type, so Instance is typed as this class.
	/// </summary>
	public class DramerexTypeSL<T> : DramerexTypeSL<T, DramerexTypeSL<T>> where T : TypeVO, new()
	{
		protected DramerexTypeSL()
		{
		}
	}

	/// <summary>
	/// TypeVO static list
	/// </summary>
	public class DramerexTypeSL<Tvo,Tself> : IStaticList where Tvo : TypeVO, new() where Tself: DramerexTypeSL<Tvo,Tself>
	{
		private readonly string _cacheKey;
		protected static ICacheService CacheService => ServiceLocator.Locator.Get<ICacheService>("CacheService");

		private readonly Guid _objectId = Guid.NewGuid();
		protected DramerexTypeSL()
		{
			// The key uses the runtime type, so each concrete subclass gets its own cache entry.
			_cacheKey = $"StaticList_{GetType()}_List";
			StaticListRefresher.AddStaticList(this);
		}

		/// <summary>
		/// The true argument lets Activator call the non-public constructor, which runs
		/// registration once per closed type.
		/// </summary>
		public static readonly Tself Instance = (Tself)Activator.CreateInstance(typeof(Tself), true);

		public List<Tvo> List
		{
			get
			{
				if (BaseVO.DisableStaticLists)
				{
					// With static lists disabled, the shared cache is bypassed and the list is
					// cached per connection provider under this instance's _objectId.
					return SqlConnector.CnnProvider.GetObjectFromCache(_objectId, () => new TypeBO<Tvo>().List());
				}
				var cachedList = CacheService.Get<List<Tvo>>(_cacheKey);
				if (cachedList == null)
				{
					cachedList = ReloadInternal();
					CacheService.Add(cachedList, _cacheKey);
				}

				return cachedList;
			}
			protected set
			{
				if (value == null)
				{
					CacheService.Remove(_cacheKey);
					return;
				}

				CacheService.Add(value, _cacheKey);
			}
		}

		public Tvo GetItemById(Guid id)
		{
			return List.Where(vo => vo.Id.Equals(id)).FirstOrDefault();
		}

		public Tvo GetItemByKey(string key)
		{
			return List.Where(vo => vo.TypeKey == key).FirstOrDefault();
		}

		public Tvo GetItemBySortNo(int sortNo)
		{
			return List.Where(vo => vo.SortNo == sortNo).FirstOrDefault();
		}

		public Tvo GetItemByKey(Enum en)
		{
			return GetItemByKey(en.ToString());
		}

		public virtual void Reload()
		{
			List = ReloadInternal();
		}

		protected virtual List<Tvo> ReloadInternal()
		{
			return new TypeBO<Tvo>().List();
		}

		public virtual void Reset()
		{
			List = null;
		}
    }
}
