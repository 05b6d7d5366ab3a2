using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using Infragistics.Win.UltraWinTree;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace dalnetix.Client.Win.App.Controls.Logistics
{
    /// <summary>
    /// Selector of the districts of the data owner (the districts its geo units lie in), sorted,
    /// none checked by default; no checked district restricts nothing.
    /// </summary>
    public partial class DistrictSelectorCTRL : BaseTreeSelectorCTRL
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<DistrictSelectorCTRL>();

        private List<GeoUnitVO> _districts = new List<GeoUnitVO>();
        private Guid _owner;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<GeoUnitVO> Selected
        {
            get => GetSelected<GeoUnitVO>(treeMain.Nodes);
            // Matched by id, so bare GeoUnitVO(id) instances select their districts.
            set => SelectNodes(value?.Select(g => g.Id).ToList());
        }

        public DistrictSelectorCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            if (IsDesignMode)
            {
                return;
            }

            grpMainn.Text = LocalizeKey("grpDistricts", "Districts");
        }

        /// <summary>
        /// Reset unchecks every district.
        /// </summary>
        public override List<BaseVO> ListDefaults()
        {
            return new List<BaseVO>();
        }

        protected override void LoadDataSync()
        {
            // The session is read on the UI thread; the districts are read in the background.
            _owner = AppSession.Instance.DataOwnerUser.Values.Person.Id;
        }

        protected override void LoadData()
        {
            var districts = new List<GeoUnitVO>();
            try
            {
                // A district is listed once even when several related geo units lie in it.
                foreach (BEGeoUnitVO geoUnit in GeoUnitBO.getListForRelatedItem(_owner))
                {
                    var district = GeoUnitSL.Instance.getDistrictById(geoUnit.GeoUnit.Id);
                    if (district != null && !districts.Contains(district))
                    {
                        districts.Add(district);
                    }
                }

                districts.Sort(new GeoUnitVO.GeoUnitSortComparer());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to load the districts of the data owner");
            }

            _districts = districts;
        }

        protected override void ShowData()
        {
            // Checks survive a reload for the districts still listed.
            var selected = new HashSet<Guid>(Selected.Select(g => g.Id));
            treeMain.BeginUpdate();
            treeMain.Nodes.Clear();
            treeMain.Nodes.AddRange(_districts.Select(d => new UltraTreeNode
            {
                Tag = d,
                Text = d.GeoUnitName,
                CheckedState = selected.Contains(d.Id) ? CheckState.Checked : CheckState.Unchecked
            }).ToArray());
            treeMain.EndUpdate();

            UpdateCounts();
        }
    }
}
