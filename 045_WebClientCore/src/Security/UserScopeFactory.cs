/*
 * Follows the same scope-stack pattern for the acting user, stored in CallContext under a key
 * generated once per process. AspNetCorePrincipalContext turns the current scope's user into the
 * principal.
 */
using System;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Security.Service.Contract;

namespace WebClient.Core.Security
{
	public class UserScopeFactory : BaseUserScopeFactory
	{
		public static readonly string name = Guid.NewGuid().ToString("N");


		public override IUserScope CreateScope(UserDto user)
		{
			return new UserScope(user);
		}

		public override IUserScope CurrentScope
		{
			get { return CallContext.GetData(name) as IUserScope; }
			set { CallContext.SetData(name, value); }
		}
	}

	public class UserScope : IUserScope
	{
		private IUserScope _priorScope;
		private UserDto _user;
		private bool _isDisposed;

		/// <summary>
		/// Changing User does not change which scope is current; it only changes the user that this
		/// scope reports.
		/// </summary>
		public UserDto User
		{
			get => _user;
			set => _user = value;
		}

		public IUserScope PriorScope => _priorScope;

		public UserScope(UserDto user)
		{
			_isDisposed = true;
			_user = user;

			if (_priorScope == null || _priorScope.User != user)
			{
				_priorScope = BaseUserScopeFactory.Factory.CurrentScope;

				_isDisposed = false;
				BaseUserScopeFactory.Factory.CurrentScope = this;
			}
		}

		public void Dispose()
		{
			if (!IsDisposed)
			{
				// As in LocalizationScope, _isDisposed is set here, so IsDisposed is true after
				// Dispose and a second call skips the restore check.
				_isDisposed = true;
				// Only the current scope restores a prior one. A scope disposed while a nested one
				// is current is just marked, and it is skipped when the nested one is disposed.
				if (BaseUserScopeFactory.Factory.CurrentScope == this)
				{
					IUserScope prior = _priorScope;
					while (prior != null && prior.IsDisposed)
					{
						prior = prior.PriorScope;
					}
					BaseUserScopeFactory.Factory.CurrentScope = prior;
				}
			}
		}

		public bool IsDisposed => _isDisposed;

		private void CheckDisposed()
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("UserScope");
			}
		}
	}
}
