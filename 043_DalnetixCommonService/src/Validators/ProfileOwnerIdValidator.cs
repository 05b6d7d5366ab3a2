/*
 * Checks a profile value of an owner. Given the owner's Guid, it looks up values for ProfileId and
 * that owner and evaluates Expression against the first value's Value, which must yield a bool.
 * When no value exists the result is IsNonExistingOk.
 */
using System;

using Dalnetix.Common.Dao.Contract;
using Spring.Validation;
using Spring.Expressions;

namespace Dalnetix.Common.Service.Validators
{
    public class ProfileOwnerIdValidator : BaseSimpleValidator
    {
        public IDfValueDao DfValueDao
        {
            get;
            set;
        }

        public bool IsNonExistingOk
        {
            get;
            set;
        }

        public string ProfileName
        {
            get;
            set;
        }

        public string Expression
        {
            get;
            set;
        }

        public Guid ProfileId
        {
            get;
            set;
        }

        protected override bool Validate(object objectToValidate)
        {
            if (!(objectToValidate is Guid))
            {
                throw new ArgumentOutOfRangeException("objectToValidate", objectToValidate.GetType(), "Expects IValueObject type");
            }

            var ownerId = (Guid)objectToValidate;

            var pvs = DfValueDao.FindValue(ProfileId, ownerId, null, null);

            if (pvs.Count > 0)
            {
                // Only the first of several matching values is tested.
                var itm = pvs[0];
                // The cast throws if Expression does not evaluate to a bool.
                return (bool)ExpressionEvaluator.GetValue(itm.Value, Expression);
            }

            return IsNonExistingOk;

        }
    }
}
