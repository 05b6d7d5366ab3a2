using System;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;

namespace TelsaVio.Client.Win.App.Forms.Details
{
    /// <summary>
    /// Detail of one institution unit: name, type, district and address, loaded when the unit is set.
    /// One form per unit id (AppCommander reuses an open form for the same unit).
    /// </summary>
    public class InstitutionUnitDetailFRM : AppBaseForm
    {
        private readonly TableLayoutPanel tblDetail;
        private readonly Label lblName;
        private readonly Label lblType;
        private readonly Label lblDistrict;
        private readonly Label lblAddress;
        private InstitutionUnitBO _institutionUnit;

        public InstitutionUnitDetailFRM()
        {
            tblDetail = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            lblName = AddRow("Name");
            lblType = AddRow("Type");
            lblDistrict = AddRow("District");
            lblAddress = AddRow("Address");
            Controls.Add(tblDetail);
            Width = 520;
            Height = 240;
        }

        /// <summary>The unit shown; setting it loads the unit with its address and fills the form.</summary>
        public InstitutionUnitBO InstitutionUnit
        {
            get => _institutionUnit;
            set
            {
                _institutionUnit = value;
                RefreshData();
            }
        }

        private Label AddRow(string caption)
        {
            var value = new Label { AutoSize = true };
            tblDetail.Controls.Add(new Label { Text = caption, AutoSize = true });
            tblDetail.Controls.Add(value);
            return value;
        }

        private void RefreshData()
        {
            if (_institutionUnit == null)
            {
                Text = lblName.Text = lblType.Text = lblDistrict.Text = lblAddress.Text = string.Empty;
                return;
            }

            _institutionUnit.ensureLoaded(true);
            Text = _institutionUnit.getFormattedInstUnitName();
            lblName.Text = Text;
            lblType.Text = _institutionUnit.UnitTypeCaption;
            lblDistrict.Text = _institutionUnit.HasDistrict ? _institutionUnit.getDistrictName() : string.Empty;
            lblAddress.Text = _institutionUnit.HasAddress ? Convert.ToString(_institutionUnit.Values.Address) : string.Empty;
        }
    }
}
