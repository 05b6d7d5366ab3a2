/*
 * Holds one identity in an instance field. Set replaces it and ignores the key, and Get returns
 * the last value set, or null.
 */
using System;
using Dalnetix.Security.Service.Contract;

namespace Dalnetix.Security.Service
{
	public class WinIdentityStorage : IIdentityStorage
	{
		private Object _currentUser;

		public object Get()
		{
			return _currentUser;
		}

		public void Set(object idenetity, string key = null)
		{
			_currentUser = idenetity;
		}
	}
}
