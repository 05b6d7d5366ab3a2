using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using Serilog;

namespace TelsaVio.Client.Win.App.Forms.Controls
{
    /// <summary>
    /// Geographic location criterion of the search forms: the districts of the data owner, all
    /// checked by default. Checking all of them (or none) restricts nothing.
    /// </summary>
    public partial class SearchLocationCTRL : AppBaseUserControl
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<SearchLocationCTRL>();

        public delegate void LocationSetDlg(object sender, EventArgs e);

        /// <summary>Raised when the control switches between restricting nothing and restricting
        /// to some districts; the args (SearchEventArgs) carry the new empty state.</summary>
        public event LocationSetDlg LocationSet;

        private bool _loaded;
        private bool _isEmpty = true;
        private int _updating;

        public SearchLocationCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        #region Properties

        /// <summary>The checked districts; setting null or an empty list checks all of them.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<GeoUnitVO> SelectedDistricts
        {
            get
            {
                EnsureLoaded();
                return lstDistricts.CheckedItems.Cast<GeoUnitVO>().ToList();
            }
            set
            {
                // Before the list is read, null or an empty list is its default (all checked)
                // already, so the designer's assignment does not read the districts.
                if (IsDesignMode || (!_loaded && (value == null || value.Count == 0))) return;
                EnsureLoaded();
                var ids = new HashSet<Guid>((value ?? new List<GeoUnitVO>()).Where(g => g != null).Select(g => g.Id));
                SetChecked(i => ids.Count == 0 || ids.Contains(((GeoUnitVO)lstDistricts.Items[i]).Id));
            }
        }

        /// <summary>Every district of the list is checked.</summary>
        public bool AreAllDistrictsSelected
        {
            get
            {
                EnsureLoaded();
                return lstDistricts.CheckedItems.Count == lstDistricts.Items.Count;
            }
        }

        #endregion

        /// <summary>Checks all districts again.</summary>
        public void Reset()
        {
            EnsureLoaded();
            SetChecked(_ => true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            EnsureLoaded();
        }

        private void InitializeComponents()
        {
            if (IsDesignMode) return;
            grpBox.Text = LocalizationHelper.Instance.getResString(this, "grpBox", grpBox.Text);
        }

        /// <summary>Reads the data owner's districts once, sorted, all checked.</summary>
        private void EnsureLoaded()
        {
            if (_loaded || IsDesignMode) return;
            _loaded = true;
            var districts = new List<GeoUnitVO>();
            try
            {
                // A district is listed once even when several related geo units lie in it.
                foreach (BEGeoUnitVO geoUnit in GeoUnitBO.getListForRelatedItem(AppSession.Instance.DataOwnerUser.Values.Person.Id))
                {
                    var district = GeoUnitSL.Instance.getDistrictById(geoUnit.GeoUnit.Id);
                    if (district != null && !districts.Contains(district))
                        districts.Add(district);
                }

                districts.Sort(new GeoUnitVO.GeoUnitSortComparer());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to load the districts of the user");
            }

            lstDistricts.BeginUpdate();
            lstDistricts.Items.Clear();
            foreach (var district in districts)
                lstDistricts.Items.Add(district, true);
            lstDistricts.EndUpdate();
        }

        private void SetChecked(Func<int, bool> check)
        {
            _updating++;
            try
            {
                for (int i = 0; i < lstDistricts.Items.Count; i++)
                    lstDistricts.SetItemChecked(i, check(i));
            }
            finally
            {
                _updating--;
            }

            FireLocationSet();
        }

        private void FireLocationSet()
        {
            bool newIsEmpty = lstDistricts.CheckedItems.Count == 0 || AreAllDistrictsSelected;
            if (newIsEmpty == _isEmpty) return;
            _isEmpty = newIsEmpty;
            LocationSet?.Invoke(this, new SearchEventArgs(newIsEmpty));
        }

        private void lstDistricts_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_updating > 0) return;
            // ItemCheck comes before the check state changes, so the state is read after it.
            if (IsHandleCreated)
                BeginInvoke(new Action(FireLocationSet));
        }
    }
}
