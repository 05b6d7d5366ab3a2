/*
 * Backs a deliveries list with a PDF export of the order's delivery note. InitializeData receives
 * the displayed deliveries and the order id. ExportToPdfCommand runs ExportToPdf, which reloads
 * the order and its deliveries from IManageOrderService instead of using the displayed list. It
 * then renders them through the tools print proxy into the export folder and opens the resulting
 * file. Delivery is the plain row shape of the displayed list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using System.Windows;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using Dalnetix.Core;
using dalnetix.Client.Presentation.Shared;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Infragistics.Windows.DataPresenter;
using ReactiveUI;
using Serilog;

namespace Dalnetix.WinClient.Controls.TransferOrder.ViewModels
{
    public class DeliveriesViewModel : BaseViewModel
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<DeliveriesViewModel>();

        private readonly IManageOrderService _orderService;
        private Guid _orderId;

        public ReactiveCommand<Unit, Unit> ExportToPdfCommand { get; }
        public List<Delivery> Deliveries { get; set; }

        /// <summary>
        /// True only when an order id was supplied and at least one displayed delivery has an
        /// Alborigen. A null Deliveries list yields false through the == true comparison.
        /// </summary>
        private bool IsExportEnabled
        {
            get {
                return _orderId != default(Guid) && Deliveries?.Any( d => d.Alborigen != null) == true;
            }
        }

        public DeliveriesViewModel(IManageOrderService orderService)
        {
            _orderService = orderService;
            ExportToPdfCommand = ReactiveCommand.CreateFromTask(ExportToPdf);
        }

        public override InitializeErrorInfo InitializeData(params object[] parameters)
        {
            // Parameters are matched by type, so their order does not matter. A missing list
            // leaves Deliveries null and a missing Guid leaves Guid.Empty, and either one turns
            // export off.
            Deliveries = parameters.OfType<List<Delivery>>().FirstOrDefault();
            _orderId = parameters.OfType<Guid>().FirstOrDefault();
            RaisePropertyChanged(nameof(IsExportEnabled));

            return new InitializeErrorInfo
            {
                Code = InitializeErrorInfo.ErrorCode.Ok
            };
        }

        private async Task ExportToPdf()
        {
            try
            {
                var transferOrderDto = _orderService.GetOrder(_orderId, true, false);
                // Deliveries are reloaded and only those with an Alborigen are kept, which is the
                // same condition that enables export.
                transferOrderDto.Deliveries = _orderService.GetDeliveryForOrder(_orderId).Where( d => d.Alborigen != null).ToList();
                var printQuery = new WebClient.Mobile.Queries.Tools.PrintQuery
                { 
                    Data = transferOrderDto, 
                    TemplateKey = "ALBARAN",
                    TemplateProcessorKey = "PdfTemplateProcessor"
                };
                // The file name uses the first kept delivery's Alborigen, so an Alborigen of A17
                // gives ALBARAN_A17.pdf in the configured export folder.
                var filename = Path.Combine(AppSession.Instance.SystemInfo.Values.ExportFolder, "ALBARAN_" + transferOrderDto.Deliveries[0].Alborigen+ ".pdf");
                var toolsProxy = new welvolor.dalnetix.Client.Win.App.Tools.ToolsProxy();
                await toolsProxy.Print(printQuery, filename);
                // Success is judged by whether the output file exists after printing, and
                // otherwise the export-failed message is shown.
                if (File.Exists(filename))
                {
                    ShellHelper.OpenFile(filename);
                }
                else
                {
                    AppMessageBox.Show(Strings.msgExportFailed,Strings.Error_frmCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            } catch (Exception ex) {
                // Any exception in loading, printing or opening is logged, then reported with its
                // message appended.
                Log.Error(ex, "Unable to export");
                AppMessageBox.Show(Strings.msgExportFailed + Environment.NewLine + ex.Message, Strings.Error_frmCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            
        }
    }

    public class Delivery
    {
        public string ProductName { get; set; }
        public DateTime Date { get; set; }
        public int Amount { get; set; }
        public int ReturnedAmount { get; set; }

        public string Note { get; set; }
        public string IdNo1 { get; set; }

        public string TypeName { get; set; }
        public string ReturnNumber { get; set; }
        public string OriginName { get; set; }
        public string Reason { get; set; }

        public string Alborigen { get; set; }
        public string BoxNumber { get; set; }
        public string Batch { get; set; }
        public DateTime ExpiryDate { get; set; }
    }

}
