using System;
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
namespace Dalnetix.Warehouse.Service
{
    public class CloseTrnsAction : CloseDayAction
    {
        public IMaintainWarehouseService MaintainWarehouseService { get; set; }
        public ISecurityService SecurityService { get; set; }
        public override bool Process(ref CloseDayContextDto data)
        {
            return ProcessTransactions(data, (ent) =>
            {
                return MaintainWarehouseService.NextState(ent.Id, accept: true);
            });
        }
        public override bool Validate(ref CloseDayContextDto data)
        {
            return ProcessTransactions(data, (ent) =>
            {
                return MaintainWarehouseService.ValidateNextState(ent.Id, accept: true);
            });
        }
        private bool ProcessTransactions(CloseDayContextDto data, Func<TransactionEntryDto, OperationResultDto<TransactionEntryDto>> action)
        {
            var date = data.CurrentDate;
            if (!(SecurityService.IsUserInRole("MobileWeb.Warehouse.All")))
                return true;

            var store = MaintainWarehouseService.GetCurrentWarehouse();
            if (store == null)
                return true;

            var filter = new TransactionSearchFilterDto();
            filter.WarehouseId = store.Id;
            filter.DateFrom = date;
            filter.DateTo = date;
            var sortingInfo = new SortingInfoDto("CreateDate", SortDirection.Descending);
            var paginf = new PagingInfoDto()
            {
                PageIndex = 0,
                PageSize = 0
            };
            filter.Status.Add(TransactionStatus.New);
            filter.Status.Add(TransactionStatus.WaitingForConfirmation);
            var list = MaintainWarehouseService.SearchTransaction(filter, paginf, sortingInfo);
            bool result = true;
            foreach (var ent in list.CurrentData)
            {
                if (ent.Operation == Contract.ET.OperationTypes.Transfer)
                    continue;
                var res = action(ent);
                if (res.Result != OperationResultDto.OpResult.OK)
                {
                    data.OpResult = OperationResultDto.OpResult.Fail;
                    data.ErrorMessages.Add(res.ErrorMessages.FirstOrDefault() ?? "error");
                    result = false;
                    break;
                }
            }
            return result;
        }
    }
}
