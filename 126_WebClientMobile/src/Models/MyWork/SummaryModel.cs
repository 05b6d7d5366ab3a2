/*
 * Summarises a work overview: activity counts by type, warehouse counts by customer, open items
 * per day, a date check result and module settings. The count fields are stored separately from
 * the lists and are not derived from their lengths.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.DirectSales.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Models.MyWork
{
    public class SummaryModel
    {
        /// <summary>
        /// Activity and Warehouse start empty, but OpenItems stays null until assigned.
        /// </summary>
        public SummaryModel()
        {
            Activity = new List<ActivitySummaryModel>();
            Warehouse = new List<WarehouseSummaryModel>();
        }
        public List<ActivitySummaryModel> Activity { get; set; }
        public int ActivityCount { get; set; }
        public List<WarehouseSummaryModel> Warehouse { get; set; }
        public int WarehouseCount { get; set; }
        public List<OpenItemModel> OpenItems { get; set; }
        public int OpenCount { get; set; }
        public OperationResultDto DateValidResult { get; set; }
        public MWModuleSettingDto ModuleSetting { get; set; }
    }

    public class ActivitySummaryModel
    {
        /// <summary>
        /// There is no parameterless constructor, so each instance needs a type and a count when
        /// created.
        /// </summary>
        public ActivitySummaryModel(string ptype, int pcount)
        {
            Type = ptype;
            Count = pcount;
        }
        public string Type { get; set; }
        public int Count { get; set; }
    }

    /// <summary>
    /// A different type from WebClient.Mobile.Models.WarehouseSummaryModel; the namespaces keep the
    /// two apart.
    /// </summary>
    public class WarehouseSummaryModel
    {
        public WarehouseSummaryModel(string pcustomer, int pcount)
        {
            Customer = pcustomer;
            Count = pcount;
        }
        public string Customer { get; set; }
        public int Count { get; set; }
    }

    public class OpenItemModel
    {
        public DateTime Day { get; set; }
        /// <summary>
        /// Formats Day with the current culture's short date pattern, so the text varies by
        /// culture.
        /// </summary>
        public string DateString => Day.ToShortDateString();
        public List<ActivitySimpleDto> Activities { get; set; }
        public List<TransferOrderDto> Orders { get; set; }
        public List<DSTransactionDto> DirectSales { get; set; }
    }
}
