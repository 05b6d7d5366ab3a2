using System;

namespace Dalnetix.Common.Service.Contract.Exception
{
	/// <summary>
	/// Base exception class for web-service specific exceptions
	/// </summary>
	public class ServiceException : System.Exception
	{
		public ServiceException() : base() {}
		public ServiceException(string msg) : base( msg ) {}

		/// <summary>
		/// Keeps the inner exception so the original cause survives wrapping.
		/// </summary>
		public ServiceException(string msg, System.Exception ex) : base(msg, ex) {}
	}

	/// <summary>
	/// Exception raised when input data is NOT valid acc.to some business rules
	/// </summary>
	public class ValidationException : ServiceException
	{
		public ValidationException() : base() {}
		/// <summary>
		/// Derives from ServiceException, so handlers catching the base also catch validation
		/// failures.
		/// </summary>
		public ValidationException(string msg) : base( msg ) {}

		public ValidationException(string msg, System.Exception ex) : base(msg, ex) {}
	}
}
