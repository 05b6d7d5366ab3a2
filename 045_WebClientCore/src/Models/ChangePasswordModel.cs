/*
 * Defines the input models for three password changes: by a signed-in user, by a named user who is
 * not signed in, and by a reset request identified by a Guid. Each is marked NoAudit. Their
 * validation and display texts come from the Messages resource class, looked up by the property
 * names given in the attributes.
 */
using System.ComponentModel.DataAnnotations;
using Dalnetix.Core;
using Dalnetix.Resources.Strings;
using Dalnetix.Audit.Contract;

namespace WebClient.Core.Models
{
	/// <summary>
	/// Summary description for ChangePasswordModel
	/// </summary>
	[NoAudit]
	public class ChangePasswordModel
	{
		/// <summary>
		/// DataType.Password only marks the field to be rendered as a password input; it does no
		/// validation of its own.
		/// </summary>
		[Required(ErrorMessageResourceType = typeof (Messages), ErrorMessageResourceName = "ValidationRequired")]
		[DataType(DataType.Password)]
		[Display(ResourceType = typeof (Messages), Name = "CurrentPassword")]
		public string OldPassword { get; set; }

		[Required(ErrorMessageResourceType = typeof (Messages), ErrorMessageResourceName = "ValidationRequired")]
		[DataType(DataType.Password)]
		[Display(ResourceType = typeof (Messages), Name = "NewPassword")]
		public string NewPassword { get; set; }

		[Required(ErrorMessageResourceType = typeof (Messages), ErrorMessageResourceName = "ValidationRequired")]
		[DataType(DataType.Password)]
		[Display(ResourceType = typeof (Messages), Name = "NewPasswordConfirm")]
		public string ConfirmPassword { get; set; }

		/// <summary>
		/// Gets or sets the return URL
		/// </summary>
		/// <value></value>
		public string ReturnUrl { get; set; }
	}

	/// <summary>
	/// Summary description for ChangePasswordAnonymousModel
	/// </summary>
	[NoAudit]
	public class ChangePasswordAnonymousModel : ChangePasswordModel
	{
		/// <summary>
		/// Adds a required account name to the inherited password fields.
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(Messages), ErrorMessageResourceName = "ValidationRequired")]
		public string UserName { get; set; }
	}

	/// <summary>
	/// Summary description for ForgotChangePasswordModel
	/// </summary>
	[NoAudit]
	public class ForgotChangePasswordModel
	{
		/// <summary>
		/// Carries no validation attributes, so validating this model checks only the two password
		/// fields.
		/// </summary>
		public System.Guid Id { get; set; }

		[Required(ErrorMessageResourceType = typeof (Messages), ErrorMessageResourceName = "ValidationRequired")]
		[DataType(DataType.Password)]
		[Display(ResourceType = typeof (Messages), Name = "NewPassword")]
		public string NewPassword { get; set; }

		[Required(ErrorMessageResourceType = typeof (Messages), ErrorMessageResourceName = "ValidationRequired")]
		[DataType(DataType.Password)]
		[Display(ResourceType = typeof (Messages), Name = "NewPasswordConfirm")]
		public string ConfirmPassword { get; set; }

		/// <summary>
		/// Gets or sets the return URL
		/// </summary>
		/// <value></value>
		public string ReturnUrl { get; set; }
	}
}
