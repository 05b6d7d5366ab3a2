/*
 * Checks that a transaction's status is one it is allowed to hold. For a non-null transaction with
 * a non-empty Id, TrnStateValidator asks the maintenance service for the available states, then
 * passes that list, or an empty one otherwise, to CheckFinalStatus. An unsaved transaction may
 * only be New, or Finished as well when its operation is processed immediately. A saved
 * transaction may take any state the service returned, plus Finished or Rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.Warehouse.Service.Validation
{
    public class TrnStateValidator : BaseSimpleValidator
    {
        public IMaintainWarehouseService MaintainWarehouseService { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            var to = objectToValidate as TransactionEntryDto;
            IList<TransactionStatus> availableStatus = new List<TransactionStatus>();

            if (to != null && to.Id != Guid.Empty)
            {
                availableStatus = MaintainWarehouseService.GetAvailableStates(to.Id, null);
            }
            return TrnStateValidatorHelper.CheckFinalStatus(to, availableStatus);
        }
    }

    public static class TrnStateValidatorHelper
    {
        public static bool CheckFinalStatus(TransactionEntryDto to, IList<TransactionStatus> availableStates)
        {
            IList<TransactionStatus> availableStatus = new List<TransactionStatus>();

            if (to.Id == Guid.Empty)
            {
                var status = TransactionStatus.New;
                availableStatus.Add(status);

                //immediate processing
                if (to.Operation.ImmediateProcessing)
                {
                    availableStatus.Add(TransactionStatus.Finished);
                }
            }
            else
            {
                // The passed list is used directly, so Finished and Rejected are added to the
                // caller's list as well.
                availableStatus = availableStates;

                // Trn state Final State : Closed or Canceled
                availableStatus.Add(TransactionStatus.Finished);
                availableStatus.Add(TransactionStatus.Rejected);
            }

            // Only membership is tested, so duplicate entries in the list do not matter.
            return availableStatus.Any(x => x == to.Status);
        }
    }
}
