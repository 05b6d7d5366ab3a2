using System;
using System.ComponentModel;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.App.Forms.Controls
{
    /// <summary>
    /// Person name and address criterion of the search forms: first name, last name, street, city
    /// and ZIP, the person counterpart of <see cref="SearchInstNameStreetCityZipCTRL"/>.
    /// </summary>
    public partial class SearchBothNamesStreetCityZipCTRL : AppBaseUserControl
    {
        public delegate void NameSetDlg(object sender, EventArgs e);

        /// <summary>Raised when the control switches between all fields empty and at least one
        /// filled; the args (SearchEventArgs) carry the new empty state.</summary>
        public event NameSetDlg NameSet;

        /// <summary>Starts true to match the empty editors after construction.</summary>
        private bool _isEmpty = true;

        public SearchBothNamesStreetCityZipCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        #region Public Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FirstName
        {
            get { return txtFirstName.Text; }
            set { txtFirstName.Text = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string LastName
        {
            get { return txtLastName.Text; }
            set { txtLastName.Text = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Street
        {
            get { return txtStreet.Text; }
            set { txtStreet.Text = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string City
        {
            get { return txtCity.Text; }
            set { txtCity.Text = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Zip
        {
            get { return txtZip.Text; }
            set { txtZip.Text = value; }
        }

        #endregion

        #region Public Methods

        public void Reset()
        {
            txtFirstName.Text = string.Empty;
            txtLastName.Text = string.Empty;
            txtStreet.Text = string.Empty;
            txtCity.Text = string.Empty;
            txtZip.Text = string.Empty;
        }

        /// <summary>Focuses the last name field, the one searched most.</summary>
        public void SetFocus()
        {
            txtLastName.Focus();
        }

        #endregion

        private void InitializeComponents()
        {
            if (IsDesignMode) return;
            grpBox.Text = LocalizationHelper.Instance.getResString(this, "grpBoxPerson", grpBox.Text);
            lblFirstName.Text = LocalizationHelper.Instance.getResString(this, "lblFirstName", lblFirstName.Text);
            lblLastName.Text = LocalizationHelper.Instance.getResString(this, "lblLastName", lblLastName.Text);
            lblStreet.Text = LocalizationHelper.Instance.getResString(this, "lblStreet", lblStreet.Text);
            lblCity.Text = LocalizationHelper.Instance.getResString(this, "lblCity", lblCity.Text);
            lblZip.Text = LocalizationHelper.Instance.getResString(this, "lblZip", lblZip.Text);
        }

        /// <summary>Raises NameSet only when the control crosses between all five fields empty and
        /// at least one filled.</summary>
        private void FireNameSet()
        {
            bool newIsEmpty = txtFirstName.Text.Length == 0 && txtLastName.Text.Length == 0 &&
                              txtStreet.Text.Length == 0 && txtCity.Text.Length == 0 && txtZip.Text.Length == 0;
            if (newIsEmpty == _isEmpty)
                return;
            _isEmpty = newIsEmpty;
            NameSet?.Invoke(this, new SearchEventArgs(newIsEmpty));
        }

        private void txt_ValueChanged(object sender, EventArgs e)
        {
            FireNameSet();
        }
    }
}
