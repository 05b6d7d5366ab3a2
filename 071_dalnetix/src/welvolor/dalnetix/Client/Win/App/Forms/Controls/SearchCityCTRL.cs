using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.App.Forms.Controls;
using System;
using System.ComponentModel;

namespace welvolor.dalnetix.Client.Win.App.Forms.Controls
{
    public partial class SearchCityCTRL : System.Windows.Forms.UserControl
    {
        #region Delegates
        public delegate void CitySetDlg(object sender, SearchEventArgs e);

        public delegate void StreetSetDlg(
         object sender, SearchEventArgs e);
        #endregion



        #region Events
        public event CitySetDlg CitySet;

        public event StreetSetDlg StreetSet;
        #endregion

        public SearchCityCTRL()
        {
            InitializeComponent();
        }

        #region Properties
        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        /// <value>Text of the city.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string City
        {
            get { return this.teCity.Text; }
            set
            {
                // Typing reaches here through the TextChanged handler, so both typing and code
                // raise CitySet. The flag says only whether the city text is empty.
                this.teCity.Text = value;
                SearchEventArgs _e = new SearchEventArgs(this.City == String.Empty);
                if (CitySet != null) CitySet(this, _e);
            }
        }

        /// <summary>
        /// Gets or sets the street.
        /// </summary>
        /// <value>Text of the street.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Street
        {
            get { return this.txtStreet.Text; }
            set
            {
                this.txtStreet.Text = value;
                SearchEventArgs _e = new SearchEventArgs(this.Street == String.Empty);
                // The flag covers only the street text, not the other fields.
                if (StreetSet != null) StreetSet(this, _e);
            }
        }

        /// <summary>
        /// Gets or sets the zip.
        /// </summary>
        /// <value>Text of the zip.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Zip
        {
            get { return this.txtZip.Text; }
            set
            {
                this.txtZip.Text = value;
                SearchEventArgs _e = new SearchEventArgs(this.Zip == String.Empty);
                // The postal code is also reported on CitySet, with a flag for this field alone.
                if (CitySet != null) CitySet(this, _e);
            }
        }

        #endregion Properties

        #region Event handlers
        private void teCity_TextChanged(object sender, EventArgs e)
        {
            this.City = this.teCity.Text;
        }

        private void txtStreet_TextChanged(object sender, EventArgs e)
        {
            this.Street = this.txtStreet.Text;
        }

        private void txtZip_TextChanged(object sender, EventArgs e)
        {
            this.Zip = this.txtZip.Text;
        }
        #endregion Event handlers

        public void Reset()
        {
            // Clearing the editors runs their TextChanged handlers, so listeners hear of it
            // through CitySet and StreetSet rather than through a separate reset event.
            this.teCity.Text = String.Empty;
            this.txtStreet.Text = String.Empty;
            this.txtZip.Text = String.Empty;
        }
    }
}
