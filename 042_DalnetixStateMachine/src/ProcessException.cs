using System;
using Dalnetix.Core.Dto;
using Spring.Util;

namespace Dalnetix.StateMachine
{
	/// <summary>
	/// Exception to capture ActionResult of process execution.
	/// </summary>
	/// <typeparam name="T">Result of the process execution</typeparam>
	public class ProcessException<T> : Exception where T : ObjectWithIdDto
	{
		/// <value>
		/// Returns the Result property
		/// </value>
		/// <returns>
		/// Returns <see cref="ActionResultDto"/> value
		/// </returns>
		public ActionResultDto<T> Result { get; set; }
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="result"></param>
		public ProcessException(ActionResultDto<T> result)
		{
			// A null result is rejected here, so Result is never null after construction.
			AssertUtils.ArgumentNotNull(result, "result");
			Result = result;
		}
	}
}
