using System;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using welvolor.dalnetix.Client.Win.Base.Services;

namespace dalnetix.Client.Win.Base.UIControls
{
    /// <summary>
    /// A button whose clicks are measured for the usage audit (PerfMonAuditor): the measure is named
    /// after the form or control that holds the button and the button, and Info, when set, adds a
    /// description of what the click works on (read at click time).
    /// </summary>
    public class UltraButton4U : UltraButton
    {
        /// <summary>Describes the object the click works on; read when the button is clicked.</summary>
        public Func<string> Info { get; set; }

        protected override void OnClick(EventArgs e)
        {
            var token = PerfMonAuditor.StartMeasure(PerfMonAuditor.AuditActionType.Click, MeasureKey(), false, Info);
            try
            {
                base.OnClick(e);
            }
            finally
            {
                PerfMonAuditor.EndMeasure(token);
            }
        }

        private string MeasureKey()
        {
            Control owner = (Control)FindForm() ?? Parent;
            return owner == null ? Name : owner.Name + "." + Name;
        }
    }
}
