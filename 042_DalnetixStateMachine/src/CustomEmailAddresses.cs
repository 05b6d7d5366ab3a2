namespace Dalnetix.StateMachine
{
    using System.Collections.Generic;

    using Dalnetix.Common.Domain;

    /// <summary>The email addresses.</summary>
    public class CustomEmailAddresses
    {
        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="CustomEmailAddresses"/> class. 
        /// Initializes a new instance of the CustomEmailAddresses class.</summary>
        public CustomEmailAddresses()
        {
            // Lists start empty so callers can add addresses without null checks.
            this.RecipientAddresses = new List<string>();
            this.CcAddresses = new List<string>();
            this.BccAddresses = new List<string>();
        }


        #endregion

        #region Public Properties

        /// <summary>Gets or sets the recipient addresses.</summary>
        public List<string> RecipientAddresses { get; set; }

        /// <summary>Gets or sets the cc addresses.</summary>
        public List<string> CcAddresses { get; set; }

        /// <summary>Gets or sets the bcc addresses.</summary>
        public List<string> BccAddresses { get; set; }

        #endregion
    }
}
