/*
 * Input model for a forgotten-password request: a required, format-checked email and an optional
 * App value.
 */
using System.ComponentModel.DataAnnotations;

using Dalnetix.Resources.Strings;

namespace WebClient.Core.Models
{
	public class ForgotModel
	{
		/// <summary>
		/// RegularExpressionAttribute must match the whole value. It lets null or empty values
		/// through, and Required catches those.
		/// </summary>
		[Required(ErrorMessageResourceType = typeof (Messages), ErrorMessageResourceName = "EmailError")]
		[RegularExpression(@"[a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-zA-Z0-9](?:[a-zA-Z0-9-]*[a-zA-Z0-9])?\.)+[a-zA-Z0-9](?:[a-zA-Z0-9-]*[a-zA-Z0-9])?", ErrorMessageResourceType = typeof(Messages), ErrorMessageResourceName = "EmailErrorWrongFormat")]
		[Display(ResourceType = typeof (Messages), Name = "YourEmail")]
		public string Email { get; set; }

		public string App { get; set; } = null;
	}
}
