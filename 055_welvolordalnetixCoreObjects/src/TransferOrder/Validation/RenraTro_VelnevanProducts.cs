/*
 * Restricts which products an order may contain, based on the groups of the order's owner. An
 * owner in VelnevanUserGroup, or else in ZalrolinUserGroup, may only order products whose brand
 * type key is in that group's key list. An owner in neither group passes. The group ids and key
 * lists are properties set from outside.
 */
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using static TelsaVio.Core.Values.TypeVO;
using Spring.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Core.Objects.TransferOrder.Validation
{
    public class RenraTro_VelnevanProducts : BaseSimpleValidator
    {
        public Guid VelnevanUserGroup { get; set; }
        public List<string> VelnevanBrandTypeKeys { get; set; }
        public Guid ZalrolinUserGroup { get; set; }
        public List<string> ZalrolinBrandTypeKeys { get; set; }

        #region Protected methods

        /// <summary>
        /// Only the context overload below is supported; calling this one throws.
        /// </summary>
        protected override bool Validate(object objectToValidate)
        {
            throw new NotSupportedException();
        }

        #endregion;

        #region Overriden methods

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            if (!EvaluateWhen(validationContext, contextParams))
                return true;

            var isValid = true;

            TOtemplateInstanceBO order = EvaluateTest(validationContext, contextParams) as TOtemplateInstanceBO;

            if (order == null)
            {
                throw new ArgumentNullException("order", "Order was not passed to validator");
            }

            // The group ids of the order's Owner are compared with the configured group ids.
            var groupsForUser = GroupBO.ListForUser(order.Values.Owner);

            // The Velnevan group is checked first, so an owner in both groups is held only to the
            // Velnevan brand list.
            if (groupsForUser.Any(x => x.Id == VelnevanUserGroup))
            {
                // Only lines with a positive Value are checked, so zero-quantity lines of any
                // brand pass, and an order with no such lines is valid. One error is added,
                // however many lines fail.
                if (!order.TOvaluesProducts.Where(x => x.Value > 0).All(x => VelnevanBrandTypeKeys.Contains(x.Product.Brand.Type.TypeKey)))
                {
                    isValid = false;
                    errors.AddError("validationSummary", new ErrorMessage($"No es posible gestionar el producto seleccionado para este cliente."));
                }
            }
            else if (groupsForUser.Any(x => x.Id == ZalrolinUserGroup))
            {
                if (!order.TOvaluesProducts.Where(x => x.Value > 0).All(x => ZalrolinBrandTypeKeys.Contains(x.Product.Brand.Type.TypeKey)))
                {
                    isValid = false;
                    errors.AddError("validationSummary", new ErrorMessage($"No es posible gestionar el producto seleccionado para este cliente."));
                }
            }

            // ProcessActions receives the result whether or not the owner matched a group.
            ProcessActions(isValid, validationContext, contextParams, errors);

            return isValid;
        }

        #endregion
    }
}
