/*
 * Shows one car's details as read-only text in a two-column table. A caller sets Car and then
 * calls RefreshData to fill the boxes.
 */
using System.ComponentModel;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win;

namespace dalnetix.Client.Win.App.Controls.Tracking
{
    public partial class CarInfoCTRL : AppBaseUserControl
    {
        #region properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public dalnetix.Core.Values.Tracking.CarVO Car { get; set; }
        #endregion
        #region events

        public CarInfoCTRL()
        {
            InitializeComponent();

            // Runs after InitializeComponent so the controls exist when
            // localizeUserControlControls walks them. At design time it returns early.
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            if (IsDesignMode)
            {
                return;
            }

            localizeUserControlControls(this);
        }
        #endregion events
        #region methods

        public void RefreshData()
        {
            // use bitmask 
            if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                // The designer creates the VIN label and box but leaves them out of the table.
                // Holding Control while RefreshData runs appends them as a seventh row at index 6,
                // with the same 26-pixel height as the other rows.
                tableLayoutPanel1.Controls.Add(this.labelVIN, 0, 6);
                tableLayoutPanel1.Controls.Add(this.dataVIN, 1, 6);
                tableLayoutPanel1.RowCount = 7;
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            }

            // With no car, every box is cleared so values from a previous car do not remain.
            if (Car == null)
            {
                dataCaption.Text = "";
                dataCarplate.Text = "";
                dataVIN.Text = "";
                dataIsSpareCar.Text = "";
                dataFuelType.Text = "";
                dataTankVolume.Text = "";
                dataAvgConsumption.Text = "";
            }
            else
            {
                dataCaption.Text = Car.Caption;
                dataCarplate.Text = Car.CarPlate;
                dataVIN.Text = Car.VIN;
                // The key is built from the flag, e.g. "dataIsSpareCarTrue", and the flag's own
                // text is passed as the second argument.
                dataIsSpareCar.Text = LocalizeKey("dataIsSpareCar" + Car.IsSpareCar, Car.IsSpareCar.ToString());
                dataFuelType.Text = LocalizeKey(Car.FuelType.TypeKey, Car.FuelType.TypeName);
                // A null tank volume or consumption shows an empty box.
                dataTankVolume.Text = Car.TankVolume != null ? Car.TankVolume.Value.ToString() : "";
                dataAvgConsumption.Text = Car.AverageConsumption != null ? Car.AverageConsumption.Value.ToString() : "";
            }

        }
        #endregion methods
    }
}
