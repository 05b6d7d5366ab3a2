/*
 * Keeps an in-memory, append-only log of object changes that clients poll by timestamp range,
 * getting back the latest entry per id. One static lock guards the log, the counter and the
 * creation of the single instance.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Cache;

namespace Welvolor.Dalnetix.AdminTool.BLL.Cache
{
	public class CacheBO
	{
		private readonly List<CacheItemVO> items = new List<CacheItemVO>();
		/// <summary>
		/// Starts at 0 and grows by one per Add under the lock, so an entry's Timestamp equals its
		/// index in items, which GetUpdates relies on.
		/// </summary>
		private int timeStamp;
		private static readonly Object itemsLock = new Object();
		private static CacheBO _instance;

		private CacheBO() { }

		public void NotifyAction(Guid pId, Type t, bool pObjectExistsAfterThisAction)
		{
			lock (itemsLock)
			{
				CacheItemVO itm = new CacheItemVO();
				itm.Id = pId;
				itm.TypeName = t.FullName + ", " + t.Assembly.GetName().Name;
				itm.Timestamp = timeStamp++;
				itm.ObjectExistsAfterAction = pObjectExistsAfterThisAction;
				items.Add(itm);
			}
		}

		public int GetTimeStamp()
		{
			lock (itemsLock)
			{
				return timeStamp;
			}
		}

		public List<CacheItemVO> GetUpdates(int pStartingClientTimeStamp, int pEndingClientTimeStamp)
		{
			lock (itemsLock)
			{
				List<CacheItemVO> result = new List<CacheItemVO>();
				// Start is inclusive, end exclusive, and both must lie within the log. With ids A,
				// B, A at 0 to 2 and range 0 to 3, the result is B then the later A.
				for (int i = pStartingClientTimeStamp; i < pEndingClientTimeStamp; i++)
				{
					CacheItemVO itm = items[i];
					//remove previous updates if any 
					CacheItemVO found = result.Find(vo => vo.Id == itm.Id);
					if (found != null)
					{
						result.Remove(found);
					}
					result.Add(itm);
				}
				return result;
			}
		}

		public static CacheBO Instance
		{
			get
			{
				lock (itemsLock)
				{
					if (_instance == null)
					{
						_instance = new CacheBO();
					}
					return _instance;
				}
			}
		}
	}
}
