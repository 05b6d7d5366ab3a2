/*
 * An exception type that adds no members of its own. Its four constructors pass the message, inner
 * exception or serialization data straight to the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
    public class ExcelOutOfRangeException : Exception
    {
        #region Constructor

        public ExcelOutOfRangeException(string message)
            : base(message)
        {
        }

        public ExcelOutOfRangeException()
        {
        }

        public ExcelOutOfRangeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ExcelOutOfRangeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

    }
}
