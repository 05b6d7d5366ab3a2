/*
 * Blocks a discount while it still has active child discounts. It queries active G2NDiscount
 * records whose parent is the validated discount and whose state is not in SkippedStateIds. If any
 * exist, one error is added. Its text is ValidationMessage followed by one line per child, ordered
 * by ValidFrom, giving the child's name and period name.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Domain;
using Spring.Validation;
using System;
using FluentNHibernate.Data;
using NHibernate.Linq;
using ErrorMessage = Spring.Validation.ErrorMessage;

namespace Dalnetix.GrossToNet.StateMachine
{
    public class ChildrenExistenceValidator : BaseValidator
    {
        public List<Guid> SkippedStateIds { get; set; }
        public IHibernateDaoSupportImpl Dao { get; set; }
        public string ValidationMessage { get; set; }

        public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            var g2n = (G2NDiscountDto)objectToValidate;
            var ret = true;
            var children =
                Dao.GetActive<G2NDiscount>().AddActiveFlag()
                    .Where(d=> d.ParentDiscount.Id == g2n.Id && !SkippedStateIds.Contains(d.State.Id)).ToList();
            if (children.Any())
            {
                string msg = ValidationMessage;
                foreach (var child in children.OrderBy(x=>x.ValidFrom).ToList())
                {
                    msg += Environment.NewLine + child.Name + " ("+child.Period.Name+")";
                }
                errors.AddError("error", new ErrorMessage(msg));
                ret = false;
            }

            // ProcessActions runs whether or not validation passed and receives the outcome.
            base.ProcessActions(ret, objectToValidate, contextParams, errors);

            return ret;
        }
    }
}
