/*
 * Read-only search state for several customers: a date, the distributors, a bill-to display flag
 * and nullable holding and chain profile ids. A range collection of customer code view models
 * comes with a SyncLock object and one settable member, an updating flag named after that
 * collection.
 */
using System;
using System.Collections.Generic;

using welvolor.dalnetix.Client.Win.Base.Services;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels;

public interface IMultipleCustomersViewModel
{
    DateTime SearchDate { get; }

    RangeObservableCollection<CustomerCodeViewModel> DistributorInstitutionViewModels { get; }

    object SyncLock { get; }

    IList<DistributorDto> Distributors { get; }

    bool DisplayBillTo { get; }

    bool IsUpdating_DistributorInstitutionViewModels { get; set; }

    Guid? SearchHoldingProfileId { get; }

    Guid? SearchChain1ProfileId { get; }

    Guid? SearchChain2ProfileId { get; }
}
