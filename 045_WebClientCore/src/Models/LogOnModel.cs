namespace WebClient.Core.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Dalnetix.Core;
    using Dalnetix.Core.Dto;
    using Dalnetix.Resources.Strings;
    using Dalnetix.Audit.Contract;

    /// <summary>
    /// Logon model.
    /// </summary>
    public class LogOnModel : ISupportsLogging
    {
		/// <summary>
		/// Gets or sets the account login.
		/// </summary>
		/// <value></value>
		[Display(ResourceType = typeof(Messages), Name = "LoginName")]
		[Required(ErrorMessageResourceType = typeof(Messages), ErrorMessageResourceName = "LoginNameError")]
		public string UserName { get; set; }

		/// <summary>
		/// Gets or sets the passowrd.
		/// </summary>
		/// <value></value>
		[Display(ResourceType = typeof(Messages), Name = "Password")]
		[Required(ErrorMessageResourceType = typeof(Messages), ErrorMessageResourceName = "PasswordError")]
		[DataType(DataType.Password)]
		[NoAudit]
		public string Password { get; set; }

		/// <summary>
		/// Indicates that user should always sign in
		/// </summary>
		/// <value></value>
		[Display(ResourceType = typeof(Messages), Name = "RememberMe")]
		public bool RememberMe { get; set; }

		/// <summary>
		/// Sets if Registration is alowed
		/// </summary>
		/// <value></value>
		public bool AllowRegistration { get; set; }

		/// <summary>
		/// Gets or sets the return URL
		/// </summary>
		/// <value></value>
		public string ReturnUrl { get; set; }

		/// <summary>
		/// Gets or sets indicates if password is hashed already or not.
		/// </summary>
		/// <value></value>
		public bool IsHashed { get; set; }

		/// <summary>
		/// Gets or sets the detailed info (to be used when requesting user elevation)
		/// </summary>
		/// <value></value>
		public IDictionary<string, string> Details { get; set; }
	}
}
