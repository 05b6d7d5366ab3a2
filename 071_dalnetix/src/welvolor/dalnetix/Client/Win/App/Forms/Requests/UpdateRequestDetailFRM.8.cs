using welvolor.Common.Utils;
using WelvoLor.Dalnetix.Common.Contract.Managers;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Objects.Forms.Requests;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Objects;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.App.Objects;
using Dalnetix.TOrder.Proxy.Service.Manager;
using Dalnetix.TOrder.Service.Contract.Messages;
using welvolor.dalnetix.Client.Win.Presentation;
using welvolor.dalnetix.Client.Win.SharedResources;
using Dalnetix.WinClient.DataCheck.Business.Managers;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using dalnetix.Core.Dtos.TransferOrders;
using dalnetix.Core.Managers.TransferOrderManager;
using dalnetix.Core.Objects;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.UI;
using TelsaVio.Core.Values;
using TelsaVio.Proxy.Service.Managers;
using TelsaVio.Shared;
using TelsaVio.Shared.Utils;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Serilog;
using Spring.Validation;
using Spring.Validation.Attributes;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.App.Forms.Requests
{
    public partial class UpdateRequestDetailFRM : AppBaseForm
    {
        /// <summary>
        /// Serilog logger for this form; ForContext tags every event with this class as its source
        /// context, so events from this form can be filtered apart from other request forms that
        /// log the same way.
        /// </summary>
        static readonly Serilog.ILogger Log = Serilog.Log.ForContext<UpdateRequestDetailFRM>();
    }
}
