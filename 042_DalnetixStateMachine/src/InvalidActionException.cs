namespace Dalnetix.StateMachine
{
    using System;

    /// <summary>The invalid action exception.</summary>
    public class InvalidActionException : Exception
    {
        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="InvalidActionException"/> class. Initializes a new
        ///     instance of the InvalidActionException class.</summary>
        /// <param name="message">The message.</param>
        public InvalidActionException(string message)
            : base(message)
        {
        }

        #endregion
    }
}
