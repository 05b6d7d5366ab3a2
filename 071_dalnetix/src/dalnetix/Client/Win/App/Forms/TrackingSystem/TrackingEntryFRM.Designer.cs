using System.Linq;

namespace dalnetix.Client.Win.App.Forms.TrackingSystem
{
    partial class TrackingEntryFRM
    {
        public void ReloadMontExportTemplates()
        {
            Infragistics.Win.ValueList valueList = new Infragistics.Win.ValueList();
            if (TelsaVio.Client.Win.Base.Services.AppSession.Instance.DataOwnerUser.Roles.Any(p => p.Definition.ActionType == welvolor.dalnetix.Core.Values.ActionType.PrintStatisticsReport &&
                                            p.Definition.SectionType == welvolor.dalnetix.Core.Values.SectionType.TrackingSystem &&
                p.Definition.ApplicationType == welvolor.dalnetix.Core.Values.ApplicationType.WinClient))
            {
                foreach (var template in welvolor.dalnetix.Core.Objects.PrintTemplateBO.FindTemplatesForRolesAndDates(
                    TelsaVio.Client.Win.Base.Services.AppSession.Instance.DataOwnerUser.Roles.Where(p => p.Definition.ActionType == welvolor.dalnetix.Core.Values.ActionType.PrintStatisticsReport &&
                                            p.Definition.SectionType == welvolor.dalnetix.Core.Values.SectionType.TrackingSystem &&
                            p.Definition.ApplicationType == welvolor.dalnetix.Core.Values.ApplicationType.WinClient).ToList(),
                    this.SelectedPeriod.DateStart,
                    this.SelectedPeriod.DateEnd))
                {
                    valueList.ValueListItems.Add(template, template.Name);
                }
            }
            if (this.tbmData.Tools.Exists("tbMain_cmbMonthExport"))
            {
                ((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.tbmData.Tools["tbMain_cmbMonthExport"]).ValueList = valueList;
                if (valueList.ValueListItems != null && valueList.ValueListItems.Count > 0)
                {
                    this.tbmData.Tools["tbMain_cmbMonthExport"].SharedProps.Visible = true;
                    ((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.tbmData.Tools["tbMain_cmbMonthExport"]).SelectedIndex = 0;
                }
                else
                {
                    this.tbmData.Tools["tbMain_cmbMonthExport"].SharedProps.Visible = false;
                }
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
