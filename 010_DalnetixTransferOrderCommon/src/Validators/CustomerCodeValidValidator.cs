/*
 * Passes an order only when the DAO finds at least one distributor-institution code record for the
 * order's distributor, institution, code and date.
 */
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;
using System;
using System.Linq;


namespace Dalnetix.TransferOrder.Common.Validators
{
    public class CustomerCodeValidValidator : BaseSimpleValidator
    {
        /// <summary>
        /// Dao for distributor institution codes
        /// </summary>
        public IDistributorInstitutionCodeDao DistributorInstitutionCodeDao { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            var order = (TransferOrderDto)objectToValidate;

            if (order == null) return true;

            var distr = order.DistributorId;
            var inst = (Guid?)order.InstitutionId;
            var code = order.DistribInstCode;
            var date = (DateTime?)order.Date;

            // A null order, or one with neither a distributor nor a code, skips the lookup; if
            // only one of the two is set, the query still runs with the other empty.
            if (!distr.HasValue && string.IsNullOrEmpty(code)) return true;

            return (DistributorInstitutionCodeDao.GetList(distr, inst, code, date, null).Count() > 0);
        }
    }
}
