/*
 * Rejects a discount when any of its items names a product that belongs to the configured product
 * group over an overlapping date range. An item with null dates falls back to the discount's own
 * ValidFrom and ValidTo. When FilterSelectedForTender is set, only tender-applicable items are
 * checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Spring.Validation;

namespace Dalnetix.GrossToNet.StateMachine
{
	public class BannedProductGroupValidator : BaseValidator
	{
		public Guid ProductGroupId { get; set; }

		public string ValidationMessage { get; set; }
		public bool FilterSelectedForTender { get; set; }

		public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
		{
			var g2n = (G2NDiscountDto) objectToValidate;
			var ret = true;
			var productGroup= ProductGroups.ET[ProductGroupId];
			foreach (var item in g2n.Items)
			{
				if(FilterSelectedForTender && !item.IsTenderApplicable)
					continue;
				if (productGroup.Items.Any(x => x.Product.Id == item.Product.Id && DateTimeExtension.AreDateRangesIntersecting(x.ValidFrom, x.ValidTo, item.ValidFrom ?? g2n.ValidFrom, item.ValidTo ?? g2n.ValidTo)))
				{
					errors.AddError("error", new ErrorMessage(ValidationMessage));
					ret = false;
					// One match is enough, so the loop stops after the first error instead of
					// adding the message once per matching item.
					break;
				}
			}

			ProcessActions(ret, objectToValidate, contextParams, errors);

			return ret;
		}
	}
}
