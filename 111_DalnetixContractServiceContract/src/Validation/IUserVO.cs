using System;

namespace Dalnetix.Contract.Service.Contract.Validation
{
    /// <summary>
    /// Value object dell'utente loggato nel sistema .
    /// </summary>
    public interface IUserVO
    {
        /// <summary>
        /// Identificativo dell'utente.
        /// </summary>
        Guid Id { get; set; }
    }
}
