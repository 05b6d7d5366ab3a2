/*
 * Shows one check box per business unit and keeps two lists: every unit loaded at construction,
 * and the units whose boxes are checked. Every check box reports changes to
 * chckEdit_CheckedChanged, which adds or removes the unit by matching the box text against
 * OrgUnitName and then calls FireBuSet. The select button, Reset and the SelectedBUlist setter all
 * work by setting Checked on the boxes, so they also pass through that handler. BuSet tells
 * listeners only whether the selection is now empty.
 */
#nullable disable

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace welvolor.dalnetix.Client.Win.App.Forms.Controls
{
    using TelsaVio.Client.Win.Base.Services;
    using TelsaVio.Client.Win.App.Forms.Controls;
    using System.Collections;
    using System.ComponentModel.Design;

    public partial class SearchBuCTRL : AppBaseUserControl
    {
        #region Members

        /// <summary>
        /// The value the next click of cmdSelect gives every box; it flips after each click, so
        /// true means the next click checks all.
        /// </summary>
        private bool checkAll = true;
        private List<OrgUnitVO> _selectedBUlist; // chosen
        private List<OrgUnitVO> _BUlist; // all
        // Delegates

        public delegate void BuSetDlg(object sender, SearchEventArgs e);

        // Events

        /// <summary>
        /// BU set event
        /// </summary>
        public event BuSetDlg BuSet;

        #endregion Members

        #region Properties

        /// <summary>
        /// Gets or sets the selected values.
        /// </summary>
        /// <value>The selected values.</value>
        [DesignOnly(false)
            , Browsable(false)
            , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public List<OrgUnitVO> SelectedBUlist
        {
            get
            {
                return this._selectedBUlist;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                this._selectedBUlist = value;
                // Enumerates a copy because setting Checked raises CheckedChanged, which runs
                // itemAdd against this same list; units already in it are not added twice. Boxes
                // are only checked here, never cleared.
                foreach (OrgUnitVO _BU in new List<OrgUnitVO>(this._selectedBUlist))
                {
                    foreach (System.Windows.Forms.Control _check in grpShowTargeted.Controls["panItems"].Controls)
                    {
                        // The type test skips cmdSelect, which sits in the same panel as the
                        // boxes.
                        if ((object)_check is Infragistics.Win.UltraWinEditors.UltraCheckEditor && _check.Text == _BU.OrgUnitName)
                        {
                            ((Infragistics.Win.UltraWinEditors.UltraCheckEditor)_check).Checked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets all business units.
        /// </summary>
        /// <value>All business units.</value>
        [DesignOnly(false)
            , Browsable(false)
            , DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public List<OrgUnitVO> BUlist
        {
            get
            {
                return this._BUlist;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                this._BUlist = value;
            }
        }

        #endregion Properties

        public SearchBuCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // In design mode both lists stay null and no boxes are built; FireBuSet treats a null
            // selection as empty.
            if (this.IsDesignMode)
                return;
            this._selectedBUlist = new List<OrgUnitVO>();
            this._BUlist = new List<OrgUnitVO>();
            ArrayList _ORGlist = OrgUnitBO.getList(OrgUnitVO.OrgUnitType.BusinessUnit);
            // Sorting before the loop fixes the top-to-bottom order of the boxes and the order of
            // BUlist.
            _ORGlist.Sort(new OrgUnitVO.DisplayNameSortComparer());

            int _shift = 0;
            for (int i = 0; i < _ORGlist.Count; i++)
            {
                this._BUlist.Add((OrgUnitVO)_ORGlist[i]);

                // BU items
                _shift = 5 + 20 * i;
                Infragistics.Win.UltraWinEditors.UltraCheckEditor _itemCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
                // Boxes sit 20 pixels apart from y = 5: index 0 at 5, index 3 at 65.
                _itemCheck.Location = new System.Drawing.Point(10, _shift);
                _itemCheck.Name = "chckEditBU" + i.ToString();
                _itemCheck.Size = new System.Drawing.Size(150, 23);
                _itemCheck.TabIndex = 0;
                _itemCheck.Text = ((OrgUnitVO)_ORGlist[i]).OrgUnitName;
                _itemCheck.Checked = false;
                // The handler is attached after Checked is set to false, so building the boxes
                // raises no BuSet.
                _itemCheck.CheckedChanged += new System.EventHandler(this.chckEdit_CheckedChanged);
                this.panItems.Controls.Add(_itemCheck);
            }
            welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);
            this.cmdSelect.Appearance.Image = global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("AddRound.png");
            this.grpShowTargeted.Text = Seltevan.Common.Utils.SharedStringsHelper.Text("grpShowTargeted", this.grpShowTargeted.Text);
        }

        /// <summary>
        /// Item add method.
        /// </summary>
        /// <param name="pStr">String to add</param>
        private void itemAdd(string pStr)
        {
            // Takes the first unit whose name equals the text; if it is already selected the loop
            // stops without adding, and text with no matching unit changes nothing.
            foreach (OrgUnitVO _BU in this.BUlist)
            {
                if (_BU.OrgUnitName == pStr)
                {
                    if (this.SelectedBUlist.Contains(_BU))
                    {
                        break;
                    }
                    this.SelectedBUlist.Add(_BU);
                    return;
                }
            }
        }

        /// <summary>
        /// Item remove method.
        /// </summary>
        /// <param name="pStr">String to remove</param>
        private void itemRemove(string pStr)
        {
            // Returning right after Remove matters: continuing the foreach over the changed list
            // would throw.
            foreach (OrgUnitVO _BU in this.SelectedBUlist)
            {
                if (_BU.OrgUnitName == pStr)
                {
                    this.SelectedBUlist.Remove(_BU);
                    return;
                }
            }
        }

        #region Event handlers

        private void chckEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Only the generated boxes subscribe to this handler, so the sender is always one of
            // them.
            if ((sender as Infragistics.Win.UltraWinEditors.UltraCheckEditor).Checked)
            {
                this.itemAdd((sender as Infragistics.Win.UltraWinEditors.UltraCheckEditor).Text);
            }
            else
            {
                this.itemRemove((sender as Infragistics.Win.UltraWinEditors.UltraCheckEditor).Text);
            }

            // Raised after every single box change, not once per batch.
            this.FireBuSet();
        }

        /// <summary>
        /// Reset.
        /// </summary>
        public void Reset()
        {
            // Clearing first means the itemRemove calls made while unchecking find nothing; each
            // box that changes still raises BuSet before the final call.
            this._selectedBUlist.Clear();
            foreach (System.Windows.Forms.Control _check in grpShowTargeted.Controls["panItems"].Controls)
            {
                if ((object)_check is Infragistics.Win.UltraWinEditors.UltraCheckEditor)
                {
                    ((Infragistics.Win.UltraWinEditors.UltraCheckEditor)_check).Checked = false;
                }
            }
            this.FireBuSet();
        }

        #endregion Event handlers

        private void cmdSelect_Click(object sender, EventArgs e)
        {
            // Each box whose state changes raises its own BuSet through CheckedChanged, in
            // addition to the one at the end.
            foreach (System.Windows.Forms.Control _check in grpShowTargeted.Controls["panItems"].Controls)
            {
                if ((object)_check is Infragistics.Win.UltraWinEditors.UltraCheckEditor)
                {
                    ((Infragistics.Win.UltraWinEditors.UltraCheckEditor)_check).Checked = this.checkAll;
                }
            }
            this.checkAll = !this.checkAll;
            // AddRound.png shows when the next click will check all, Error.png when it will clear
            // all.
            if (this.checkAll)
            {
                cmdSelect.Appearance.Image = global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("AddRound.png");
            }
            else
            {
                cmdSelect.Appearance.Image = global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("Error.png");
            }
            this.FireBuSet();
        }

        private void FireBuSet()
        {
            if (this.BuSet != null)
            {
                // Null counts as empty, which covers design mode where the lists are never
                // created.
                bool _isempty = (
                    this.SelectedBUlist == null ||
                    this.SelectedBUlist.Count == 0
                );
                this.BuSet(this, new SearchEventArgs(_isempty));
            }
        }
    }
}
