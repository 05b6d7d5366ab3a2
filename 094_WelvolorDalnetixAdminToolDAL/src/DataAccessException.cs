using System;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    /// <summary>
    /// Classe personalizada para exceções da Camada de Acesso a Dados
    /// </summary>
    public class DataAccessException : ApplicationException
    {
        #region Constructors
        /// <summary>
        /// Constructor with a message
        /// </summary>
        /// <param name="message"></param>
        public DataAccessException(string message) : base(message)
        { }
        /// <summary>
        /// Used by GroupDO to wrap any failure, keeping the original exception as InnerException.
        /// </summary>
        public DataAccessException(string message, Exception innerException) : base(message, innerException)
        { }
        /// <summary>
        /// Constructor that encapsulates the operation, businessType and puts it as the exception's message
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="businessType"></param>
        public DataAccessException(string operation, Type businessType)
            : base(BuildBusinesExceptionMessage(operation, businessType))
        { }

        /// <summary>
        /// Constructor that encapsulates the operation, businessType and puts it as the exception's message.
        /// This also register a innerException.
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="businessType"></param>
        /// <param name="innerException"></param>
        public DataAccessException(string operation, Type businessType, Exception innerException)
            : base(BuildBusinesExceptionMessage(operation, businessType), innerException)
        { }
        #endregion

        #region Private methods
        /// <summary>
        /// Aux function that encapsulates the operation messages in one string.
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="businessType"></param>
        /// <returns></returns>
        private static string BuildBusinesExceptionMessage(string operation, Type businessType)
        {
            // Only the short type name goes into the message; businessType must not be null or
            // this throws NullReferenceException while building the exception.
            return string.Format("Data access operation '{0}' failed for business entity '{1}'.", operation, businessType.Name);
        }
        #endregion
    }
}
