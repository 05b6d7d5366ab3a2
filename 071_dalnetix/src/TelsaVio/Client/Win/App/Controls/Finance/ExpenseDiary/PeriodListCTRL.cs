using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary
{
    /// <summary>
    /// A checked list of periods: AllPeriods fills the list, SelectedPeriods tells and sets which
    /// of them are checked (in list order).
    /// </summary>
    public class PeriodListCTRL : AppBaseUserControl
    {
        private CheckedListBox lstPeriods;

        public PeriodListCTRL()
        {
            lstPeriods = new CheckedListBox
            {
                Dock = DockStyle.Fill,
                CheckOnClick = true,
                IntegralHeight = false,
                Name = "lstPeriods"
            };
            Controls.Add(lstPeriods);
            Name = "PeriodListCTRL";
        }

        /// <summary>The periods listed; null empties the list.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ArrayList AllPeriods
        {
            get => new ArrayList(lstPeriods.Items);
            set
            {
                lstPeriods.BeginUpdate();
                try
                {
                    lstPeriods.Items.Clear();
                    if (value == null) return;
                    foreach (var period in value)
                        lstPeriods.Items.Add(period, false);
                }
                finally
                {
                    lstPeriods.EndUpdate();
                }
            }
        }

        /// <summary>The checked periods; setting checks the listed periods found in the value and unchecks the rest.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ArrayList SelectedPeriods
        {
            get => new ArrayList(lstPeriods.CheckedItems);
            set
            {
                for (int i = 0; i < lstPeriods.Items.Count; i++)
                    lstPeriods.SetItemChecked(i, value != null && value.Contains(lstPeriods.Items[i]));
            }
        }
    }
}
