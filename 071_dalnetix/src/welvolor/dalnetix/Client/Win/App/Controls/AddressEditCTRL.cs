/*
 * Edits an address as a cascade of district, city, street and zip. Choosing or validating a
 * district can load its cities, a selected city its streets, and a selected street fills the zip
 * with that street's code; each level clears the lists below it before refilling, and the city and
 * street steps run only when their module settings allow. The property setters select a matching
 * list item and run the same cascade, or else write the text as free text. After a field is
 * validated, OnAddressChanged is raised unless SuspendChangeNotification is set, and optional dot
 * icons show which fields hold a list item rather than typed text.
 */
#region Using



using TelsaVio.Client.Win.Base.Services;

using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values;

using welvolor.dalnetix.Core.Values.ModuleSettings;

using System;

using System.Collections.Generic;

using System.ComponentModel;

using System.Linq;


using System.Text.RegularExpressions;

using System.Drawing;

using System.Data;

using System.Windows.Forms;

using TelsaVio.Core.Objects.StaticLists;

using dalnetix.Client.Win.SharedResources;

using welvolor.dalnetix.Core.Objects;

using Infragistics.Win;

using Infragistics.Win.Misc;


#endregion



namespace welvolor.dalnetix.Client.Win.App.Controls

{
    public partial class AddressEditCTRL : AppBaseUserControl

    {

        /// <summary>
        /// Read only by LoadDistricts: true lists the data owner user's own geo units, false lists
        /// every district.
        /// </summary>
        private bool _onlyUsersDistricts = false;


        #region Properites



        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public bool OnlyUsersDistricts

        {

            get { return _onlyUsersDistricts; }

            set { _onlyUsersDistricts = value; }

        }


        /// <summary>
        /// When true, OnAddressChangeRequested returns at once, so a caller can fill several fields
        /// through the setters without an OnAddressChanged event for each one.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public bool SuspendChangeNotification { get; set; } = false;


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public string Line

        {

            get

            {

                // If both boxes are empty, the joined text is a single space, which counts as
                // whitespace, so "" is returned. If only the street is filled, the trailing space
                // stays, e.g. "Main ".
                if (!string.IsNullOrWhiteSpace(txtLine1.Text + " " + txtBuldingNumber.Text))

                    return txtLine1.Text + " " + txtBuldingNumber.Text;

                else

                    return "";

            }

            set

            {

                string pLine = value;

                txtBuldingNumber.Text = "";

                // find building number and remove it from street name

                var splited = value.Split(' ');

                // The pattern matches any token that contains a digit. "Long Street 12a" gives
                // street "Long Street" and building "12a", while "Long Street" keeps the whole
                // value and leaves the building number empty. Split always returns at least one
                // element.
                if ((splited.Length > 0) && (Regex.Match(splited[splited.Length - 1], @"(.*)([\d]+)(.*)").Success))

                {

                    // Only the trailing token is cut off. Earlier text in the street name stays
                    // as it is.
                    pLine = value.Substring(0, value.Length - splited[splited.Length - 1].Length).TrimEnd(' ');

                    txtBuldingNumber.Text = splited[splited.Length - 1];

                }


                foreach (ValueListItem item in txtLine1.Items)

                {

                    // Items are checked in list order, each first by the Id of the current Street
                    // (set by loadZip) and then by name, so the first item matching either test is
                    // selected.
                    if (Street != null && ((StreetVO)item.DataValue).Id == Street.Id)

                    {

                        txtLine1.SelectedItem = item;

                        // The handler is called directly so loadZip runs and the zip follows the
                        // street, just as it does after a pick by the user.
                        txtLine1_SelectionChanged(this, null);

                        return;

                    }


                    // Compares case-insensitively against the street text after the building
                    // number has been cut off.
                    if (item.DisplayText.ToUpperInvariant() == pLine.ToUpperInvariant())

                    {

                        txtLine1.SelectedItem = item;

                        txtLine1_SelectionChanged(this, null);

                        return;


                    }

                }


                // No list item matched, so the street is kept as typed text and no zip is loaded.
                txtLine1.Text = pLine;

            }

        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public string Zip

        {

            get

            {

                return this.txtZip.Text;

            }

            set

            {

                foreach (ValueListItem item in txtZip.Items)

                {

                    // Spaces are ignored on both sides, so "123 45" matches an item shown as
                    // "12345".
                    if (item.DisplayText.Replace(" ", "") == value.Replace(" ", ""))

                    {

                        txtZip.SelectedItem = item;

                        // The event is raised only when a list item matches; the free-text branch
                        // below raises nothing.
                        OnAddressChangeRequested(this, null);

                        return;

                    }

                }

                txtZip.Text = value;

            }

        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public string City

        {

            get

            {

                return this.txtCity.Text;

            }

            set

            {

                foreach (ValueListItem item in txtCity.Items)

                {

                    // This match is exact and case-sensitive, unlike the case-insensitive reselect
                    // in loadCity.
                    if (item.DisplayText == value)

                    {

                        txtCity.SelectedItem = item;

                        txtCity_SelectionChanged(this, null);

                        return;

                    }

                }

                txtCity.Text = value;

            }

        }

        /// <summary>
        /// Holds the StreetVO of the selected street item, or null when no street is selected;
        /// loadZip keeps it current.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public StreetVO Street { get; set; }

        /// <summary>
        /// True only when the value is a list item, not typed text.
        /// </summary>
        public bool CitySelected

        {

            get { return (this.txtCity.SelectedItem != null); }

        }

        public bool StreetSelected

        {

            get { return (this.txtLine1.SelectedItem != null); }

        }

        public bool ZipSelected

        {

            get { return (this.txtZip.SelectedItem != null); }

        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public GeoUnitVO District

        {

            get

            {

                // Never returns null: with no selection it returns a new, empty GeoUnitVO.
                if (lstDistrict.SelectedItem != null)

                    return (GeoUnitVO)lstDistrict.SelectedItem.DataValue;

                else

                    return new GeoUnitVO();

            }

            set

            {

                if (value == null)

                {

                    // Clears the selection without reloading cities.
                    lstDistrict.SelectedIndex = -1;

                    return;

                }

                // The loop does not stop at a match, so every item with an equal Id is selected in
                // turn and loadCity runs each time; the last match wins.
                foreach (ValueListItem item in lstDistrict.Items)

                {

                    if (((GeoUnitVO)item.DataValue).Id.Equals(value.Id))

                    {

                        lstDistrict.SelectedItem = item;

                        this.lstDistrict_SelectionChanged(this, null);

                    }

                }

            }

        }

        #endregion






        #region Events

        /// <summary>
        /// Raised through OnAddressChangeRequested, where the sender and arguments may be null,
        /// e.g. when loadZip finds no street selected.
        /// </summary>
        public event EventHandler OnAddressChanged;

        #endregion


        #region Public Methods

        public AddressEditCTRL()

        {

            // Must run first, because InicializeComponents sets properties on the editors it
            // creates.
            InitializeComponent();

            InicializeComponents();

        }


        private void InicializeComponents()

        {


            // In the designer, no data is loaded and no module settings are read.
            if (IsDesignMode)

                return;


            // Runs while OnlyUsersDistricts still has its default of false, since a caller can set
            // it only after the constructor; RefreshData loads again with the current value.
            this.LoadDistricts();


            txtCity.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.SuggestAppend;

            txtLine1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.SuggestAppend;

            txtZip.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.SuggestAppend;


            // if edit is disabled, user cannot write street/city/zip manually

            if (AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().DisableEditForCityStreetZip)

            {

                // DropDownList limits these editors to list items, as lstDistrict already is in
                // the designer.
                txtCity.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;

                txtLine1.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;

                txtZip.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;

            }


        }


        /// <summary>
        /// Applies the style set to district, city, street and zip, but not to the building number.
        /// </summary>
        public void SetRedStyle(string pStyleSetName)

        {

            txtLine1.StyleSetName = pStyleSetName;

            txtCity.StyleSetName = pStyleSetName;

            lstDistrict.StyleSetName = pStyleSetName;

            txtZip.StyleSetName = pStyleSetName;

        }


        public void RefreshData()

        {


            // Reloads districts only; clearing the items drops the current district selection.
            LoadDistricts();

        }

        #endregion


        private void LoadDistricts()
        {
            // Clearing first keeps repeated calls from adding duplicate items.
            lstDistrict.Items.Clear();
            if (OnlyUsersDistricts)
            {
                AppSession.Instance.DataOwnerUser.Values.Person.GeoUnits.Sort(new BaseVO.DisplayNameComparer());
                foreach (BEGeoUnitVO districtSetting in AppSession.Instance.DataOwnerUser.Values.Person.GeoUnits)
                {
                    // The data value is the inner GeoUnit, so the District getter's cast to
                    // GeoUnitVO works for both sources.
                    lstDistrict.Items.Add(districtSetting.GeoUnit, districtSetting.GeoUnit.DisplayName);
                }
            }
            else
                foreach (GeoUnitVO district in GeoUnitSL.Instance.Districts)
                {
                    // All districts are added in the order the list gives, without sorting.
                    lstDistrict.Items.Add(district, district.DisplayName);
                }
        }


        private void OnAddressChangeRequested(object sender, EventArgs e)
        {
            if (SuspendChangeNotification)
                return;

            if (OnAddressChanged != null)
                this.OnAddressChanged(sender, e);
        }

        /// <summary>
        /// loadCity refills the lower lists before the icons are redrawn, so the icons reflect the
        /// new selections before listeners are notified.
        /// </summary>
        private void lstDistrict_Validated(object sender, EventArgs e)
        {
            this.loadCity();
            this.lstDistrict_ValueChanged(sender, e);
            OnAddressChangeRequested(sender, e);
        }

        private void txtCity_Validated(object sender, EventArgs e)
        {
            this.loadStreets();
            this.txtCity_ValueChanged(sender, e);
            OnAddressChangeRequested(sender, e);
        }

        private void txtLine1_Validated(object sender, EventArgs e)
        {
            this.loadZip();
            this.txtLine1_ValueChanged(sender, e);
            OnAddressChangeRequested(sender, e);
        }

        private void lstDistrict_ValueChanged(object sender, EventArgs e)
        {
            // Each ValueChanged handler redraws the icon of its own field and of every field below
            // it, since a change at one level may clear the lower lists.
            this.displayIcon(this.lblDistrictIcon, this.lstDistrict.SelectedItem != null);
            this.displayIcon(this.lblCityIcon, this.txtCity.SelectedItem != null);
            this.displayIcon(this.lblStreetIcon, this.txtLine1.SelectedItem != null);
            this.displayIcon(this.lblZIPIcon, this.txtZip.SelectedItem != null);
        }

        private void txtCity_ValueChanged(object sender, EventArgs e)
        {
            this.displayIcon(this.lblCityIcon, this.txtCity.SelectedItem != null);
            this.displayIcon(this.lblStreetIcon, this.txtLine1.SelectedItem != null);
            this.displayIcon(this.lblZIPIcon, this.txtZip.SelectedItem != null);
        }

        private void txtLine1_ValueChanged(object sender, EventArgs e)
        {
            this.displayIcon(this.lblStreetIcon, this.txtLine1.SelectedItem != null);
            this.displayIcon(this.lblZIPIcon, this.txtZip.SelectedItem != null);
        }

        private void txtZip_ValueChanged(object sender, EventArgs e)
        {
            this.displayIcon(this.lblZIPIcon, this.txtZip.SelectedItem != null);
        }

        private void displayIcon(UltraLabel lbl, bool success)
        {
            // When icons are switched off, the labels keep whatever image they already have.
            if (!AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().ShowIconsOnAddressEdit)
                return;


            lbl.Appearance.Image = success ? ImageListFRM.Instance.ilstGetImageFromName("green_dot.png") : ImageListFRM.Instance.ilstGetImageFromName("red_dot.png");
        }

        private void txtCity_SelectionChanged(object sender, EventArgs e)
        {
            this.loadStreets();
        }

        private void loadStreets()
        {
            // When street loading is off, it returns before clearing anything, so the street and
            // zip lists are left as they are.
            if (!AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().LoadStreetsFromTable)
                return;

            txtLine1.Items.Clear();
            txtZip.Items.Clear();
            if (this.txtCity.SelectedItem == null)
                return;
            var city = (CityVO)txtCity.SelectedItem.DataValue;


            var streets = StreetBO.ListForCity(city.Id).OrderBy(x => x.Name);
            // A street with an empty name is shown under the city's name.
            txtLine1.Items.AddRange(streets.Select(x => new ValueListItem(x, string.IsNullOrEmpty(x.Name) ? city.Name : x.Name)).ToArray());

            // Text already typed is matched case-insensitively against the new list and selected,
            // and its zip is then loaded.
            if (!string.IsNullOrEmpty(txtLine1.Text))
            {
                foreach (ValueListItem item in txtLine1.Items)
                {
                    if (item.DisplayText.ToLower() == txtLine1.Text.ToLower())
                    {
                        txtLine1.SelectedItem = item;
                        this.loadZip();
                        return;
                    }
                }
            }
        }

        private void txtLine1_SelectionChanged(object sender, EventArgs e)
        {
            this.loadZip();
        }

        private void loadZip()
        {

            // The zip list always holds at most one item, with a null data value, so ZipSelected
            // reports whether a street is selected.
            txtZip.Items.Clear();
            if (txtLine1.SelectedItem == null)
            {
                // With no street selected, Street is cleared and listeners are told at once; a
                // selected street raises nothing here.
                Street = null;
                OnAddressChangeRequested(null, null);
                return;
            }
            var street = txtLine1.SelectedItem.DataValue as StreetVO;
            ValueListItem item = new ValueListItem(null, street.ZipCode);
            txtZip.Items.Add(item);
            // Selecting the item in code makes the street's zip code the shown zip.
            txtZip.SelectedItem = item;
            Street = street;
        }

        private void lstDistrict_SelectionChanged(object sender, EventArgs e)
        {
            this.loadCity();
        }

        private void loadCity()
        {
            // Like loadStreets, it leaves all lists untouched when the setting is off.
            if (!AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().LoadCitiesFromTable)
                return;

            txtCity.Items.Clear();
            txtLine1.Items.Clear();
            txtZip.Items.Clear();
            if (this.District == null)
                return;
            var cities = CityBO.ListForGeoUnit(District.Id).OrderBy(x => x.Name);
            // A city with an empty name is shown under the district's display name.
            txtCity.Items.AddRange(cities.Select(x => new ValueListItem(x, string.IsNullOrEmpty(x.Name) ? District.DisplayName : x.Name)).ToArray());


            if (!string.IsNullOrEmpty(txtCity.Text))
            {
                foreach (ValueListItem item in txtCity.Items)
                {
                    // Reselects typed city text case-insensitively, then goes on to load that
                    // city's streets.
                    if (item.DisplayText.ToLower() == txtCity.Text.ToLower())
                    {
                        txtCity.SelectedItem = item;
                        this.loadStreets();
                        return;
                    }
                }
            }

        }
    }

}
