using System;
using AopAlliance.Aop;
using AopAlliance.Intercept;
using NHibernate;
using Welvolor.Spring;

namespace Dalnetix.Core.Dao.Hibernate
{
	public class ManualFlushAttributeAdvice: IMethodInterceptor
	{
		public NHibernate.ISessionFactory SessionFactory { get; set; }

		#region IMethodInterceptor

		/// <summary>
		/// Runs the invocation with automatic flushing switched off
		/// and restores the previous flush mode afterwards.
		/// </summary>
		/// <param name="invocation">The intercepted method invocation</param>
		/// <returns>The result of the invocation</returns>
		public object Invoke(IMethodInvocation invocation)
		{
			// A current session is required; without one the call throws instead of running
			// unadvised.
			ISession session = this.SessionFactory.GetCurrentSession();

			if (session != null) {
				FlushMode prevFlushMode = session.FlushMode;
				if (prevFlushMode != FlushMode.Never) { 
					session.FlushMode = FlushMode.Never;
				}

				try {
					var result = AsyncInterceptorHelper.Invoke(invocation, false);

					return result;
				} finally {
					// The previous mode is restored whether the invocation returns normally or
					// throws.
					session.FlushMode = prevFlushMode;
				}
			}else
				throw new ArgumentException("Can't set flush mode.... session is null");
		}

		#endregion
	}
}
