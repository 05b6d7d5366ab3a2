/*
 * Validation rule that rejects an institution update request when another institution already has
 * the same IdNo2.
 */
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects;
using Spring.Validation;

namespace welvolor.dalnetix.Core.Objects.Validators
{
	public class DuplicitInstitutionIdno2Validator : BaseValidator
	{
		public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
		{
			if (!EvaluateWhen(validationContext, contextParams))
			{
				return true;
			}

			var req = validationContext as InstitutionUpdateRequestBO;

			// Passes when the context is not an InstitutionUpdateRequestBO, for NewPerson and
			// Delete actions, and when IdNo2 is empty, as there is nothing to compare.
			if (req == null || req.Values.Action == TelsaVio.Core.Values.UpdateRequestVO.UpdateRequestAction.NewPerson ||
			    req.Values.Action == TelsaVio.Core.Values.UpdateRequestVO.UpdateRequestAction.Delete ||
			    string.IsNullOrEmpty(req.UpdatedBO.Values.IdNo2))
			{
				return true;
			}

			IEnumerable<TelsaVio.Core.Values.InstitutionVO> matchingInstitutions = TelsaVio.Data.Sql.InstitutionDO.Instance.findByIdNoWithAddress(null, req.UpdatedBO.Values.IdNo2);
			// When modifying, the edited institution matches its own IdNo2, so it is excluded;
			// other actions keep every match.
			if (req.Values.Action == TelsaVio.Core.Values.UpdateRequestVO.UpdateRequestAction.Modify)
			{
				//Ignore for editing
				matchingInstitutions = matchingInstitutions.Where(i => i.Id != req.UpdatedBO.Values.Id);
			}
			var duplicitInstitution = matchingInstitutions.FirstOrDefault();
			if (duplicitInstitution == null)
			{
				return true;
			}

			// The error is keyed to validationSummary and names the first clashing institution's
			// company name and address.
			string nazev = $"Existuje instituce {duplicitInstitution.CompanyName}, {duplicitInstitution?.Address.PrintName} se stejným PZS kódem";
			errors.AddError("validationSummary", new ErrorMessage(nazev));
			return false;
		}
	}
}
