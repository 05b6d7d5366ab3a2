/*
 * A one-line filter bar that reports each user action through the single FilterChanged event,
 * always sending the current text as Filter. Typing sends only the text. The defaults icon also
 * sets SelectDefault. The select-all and clear-all icons share one handler that flips selectAll
 * and swaps which icon is visible. ResetAll, which the clear-filter icon also runs, empties the
 * text and brings back the select-all icon.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace dalnetix.Client.Win.App.Controls.Logistics
{
    public partial class QuickFilterCTRL : UserControl
    {
        /// <summary>
        /// True while the select-all icon is visible, so the next toggle asks for select-all; false
        /// while the clear-all icon is visible.
        /// </summary>
        private bool selectAll = true;

        public QuickFilterCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DefaultsEnable
        {
            get => cmdDefault.Visible;
            set => cmdDefault.Visible = value;
        }

        public event FilterChangedEventHandler FilterChanged;

        private void InitializeComponents()
        {
        }

        private void cmdSelectAll_Click(object sender, System.EventArgs e)
        {
            // The flag is flipped first and the event reports its opposite. Starting from true, a
            // click sets it to false and sends SelectAll true with SelectNone false; the next
            // click sends SelectNone true.
            selectAll = !selectAll;

            if (FilterChanged != null)
            {
                FilterChanged.Invoke(this, new FilterChangedEventArgs()
                {
                    Filter = txtQuickSelect.Text,
                    SelectAll = !selectAll,
                    SelectNone = selectAll
                });
            }

            cmdSelectAll.Visible = selectAll;
            cmdClearAll.Visible = !selectAll;
        }

        private void txtQuickSelect_TextChanged(object sender, System.EventArgs e)
        {
            if (FilterChanged != null)
            {
                FilterChanged.Invoke(this, new FilterChangedEventArgs()
                {
                    Filter = txtQuickSelect.Text
                });
            }
        }

        private void cmdDefault_Click(object sender, System.EventArgs e)
        {
            if (FilterChanged != null)
            {
                FilterChanged.Invoke(this, new FilterChangedEventArgs()
                {
                    Filter = txtQuickSelect.Text,
                    SelectDefault = true
                });
            }
        }

        private void cmdClearFilter_Click(object sender, System.EventArgs e)
        {
            ResetAll();
        }

        public void ResetAll()
        {
            // If the text was not already empty, clearing it can raise TextChanged and so a
            // FilterChanged with an empty Filter. The select-all state below is reset without
            // raising any event.
            txtQuickSelect.Text = "";
            selectAll = true;
            cmdSelectAll.Visible = selectAll;
            cmdClearAll.Visible = !selectAll;
        }

        public delegate void FilterChangedEventHandler(object sender, FilterChangedEventArgs e);
    }

    public class FilterChangedEventArgs : System.EventArgs
    {
        public string Filter { get; set; } = null;
        public bool SelectAll { get; set; } = false;
        public bool SelectNone { get; set; } = false;
        public bool SelectDefault { get; set; } = false;
    }
}
