/*
 * Gives UpdateRequestDetailFRM its own Serilog logger, shared by every instance, for use by the
 * class's other partial files.
 */
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Services;
using AppBaseForm = TelsaVio.Client.Win.Base.Services.AppBaseForm;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using dalnetix.Core.Objects;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Serilog;
using Spring.Validation;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.App.Forms.Requests
{
    public partial class UpdateRequestDetailFRM : AppBaseForm
    {
        /// <summary>
        /// ForContext tags each event with this form's type, so log lines from this form can be
        /// filtered apart from other sources.
        /// </summary>
        static readonly Serilog.ILogger Log = Serilog.Log.ForContext<UpdateRequestDetailFRM>();
    }
}
