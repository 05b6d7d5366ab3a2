using System;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	/// <summary>
	/// Exception that occours if the current request is locked by another person.
	/// </summary>
	public class RequestLockedException : Exception
	{
        /// <summary>
        /// Instantiates a new instance of the <see cref="RequestLockedException">RequestLockedException</see> class with default settings.
        /// </summary>
        public RequestLockedException() : base()
        {
        }
	}
}
