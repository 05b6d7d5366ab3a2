using Dalnetix.ActivityCR.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validator
{
	/// <summary>
	/// Checks that an activity linked to a contract has a note.
	/// </summary>
	public class ActivityHasNoteValidator : BaseSimpleValidator
	{
		/// <summary>
		/// Anything that is not an ActivityDto fails; without a contract the note is optional.
		/// </summary>
		protected override bool Validate(object objectToValidate)
		{
			var activity = objectToValidate as ActivityDto;

			if (activity == null)
			{
				return false;
			}
			else if (activity.ContractId.HasValue)
			{
				return !string.IsNullOrEmpty(activity.ActivityNote);
			}
			else
			{
				return true;
			}
		}
	}
}
