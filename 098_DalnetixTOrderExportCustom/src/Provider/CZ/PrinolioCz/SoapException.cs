using System;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz
{
	/// <summary>
	/// Represents errors that occur during SOAP communication.
	/// </summary>
	internal class SoapException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the SoapException class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public SoapException(string message) : base(message) { }

		/// <summary>
		/// Initializes a new instance of the SoapException class with a specified error message and inner exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The exception that is the cause of this exception.</param>
		public SoapException(string message, Exception innerException) : base(message, innerException) { }
	}

	/// <summary>
	/// Represents SOAP faults returned by the SOAP service.
	/// </summary>
	internal class SoapFaultException : SoapException
	{
		/// <summary>
		/// Gets the SOAP fault code.
		/// </summary>
		public string FaultCode { get; }

		/// <summary>
		/// Gets the SOAP fault string.
		/// </summary>
		public string FaultString { get; }

		/// <summary>
		/// Initializes a new instance of the SoapFaultException class.
		/// </summary>
		/// <param name="faultCode">The SOAP fault code.</param>
		/// <param name="faultString">The SOAP fault string.</param>
		public SoapFaultException(string faultCode, string faultString)
			: base($"SOAP Fault: [{faultCode}] {faultString}")
		{
			// The raw code and string are kept apart from the combined message, so callers can
			// branch on FaultCode.
			FaultCode = faultCode;
			FaultString = faultString;
		}
	}
}
