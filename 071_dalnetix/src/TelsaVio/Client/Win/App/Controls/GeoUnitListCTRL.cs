/*
 * Lists the geo units related to an owner object in a two-column details view, showing each unit's
 * IdNo1 and name under a caption header. Assigning OwnerVO reloads the list through refreshData.
 * refreshData asks GeoUnitBO for the units related to the owner's Id and keeps each unit object in
 * its row's Tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

namespace TelsaVio.Client.Win.App.Controls
{
    public class GeoUnitListCTRL : AppBaseUserControl
    {
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panHeader;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.ListView lvwMain;
        private System.Windows.Forms.ColumnHeader colKey;
        private System.Windows.Forms.ColumnHeader colName;
    
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private IValueObject _ownerVO = null;

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IValueObject OwnerVO
        {
            get { return _ownerVO; }
            set
            {
                // Every assignment reloads, including null, which leaves the list empty.
                _ownerVO = value;
                refreshData();
            }
        }
            
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Caption
        {
            // Reads and writes the header label directly; the designer text is [GeoUnit] until a
            // caller sets it.
            get { return lblCaption.Text; }
            set { lblCaption.Text = value; }
        }

        public GeoUnitListCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }
            
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void refreshData()
        {
            // Clearing first means repeated calls replace rows rather than append them, and a null
            // owner ends with an empty list.
            lvwMain.Items.Clear();

            if (_ownerVO != null)
            {
                foreach (GeoUnitVO geoUnit in GeoUnitBO.getListForRelatedItem(_ownerVO.Id))
                {
                    // Subitem order matches the Key column and then the Name column.
                    ListViewItem itmNew = new ListViewItem(new string[] { geoUnit.IdNo1, geoUnit.GeoUnitName });
                    // Keeping the unit object in Tag lets code that handles the selected item
                    // reach the full value without another lookup.
                    itmNew.Tag = geoUnit;
                    lvwMain.Items.Add(itmNew);
                } 
            }
        }

        #region Designer Generated Code
        
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.panHeader = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.lblCaption = new System.Windows.Forms.Label();
            this.lvwMain = new System.Windows.Forms.ListView();
            this.colKey = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.panHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // panHeader
            // 
            this.panHeader.Controls.Add(lblCaption);
            this.panHeader.Dock = DockStyle.Top;
            this.panHeader.Location = new System.Drawing.Point(0, 0);
            this.panHeader.Name = "panHeader";
            this.panHeader.Size = new System.Drawing.Size(202, 34);
            this.panHeader.TabIndex = 1;
            // 
            // lblCaption
            // 
            this.lblCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCaption.Font = new System.Drawing.Font("Tahoma", 9.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(8, 9);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(184, 15);
            this.lblCaption.TabIndex = 1;
            this.lblCaption.Text = "[GeoUnit]";
            // 
            // lvwMain
            // 
            this.lvwMain.BackColor = Color.WhiteSmoke;
            this.lvwMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                      this.colKey,
                                                                                      this.colName});
            this.lvwMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwMain.FullRowSelect = true;
            this.lvwMain.HideSelection = false;
            this.lvwMain.Location = new System.Drawing.Point(0, 34);
            this.lvwMain.Name = "lvwMain";
            this.lvwMain.Size = new System.Drawing.Size(202, 191);
            this.lvwMain.TabIndex = 8;
            this.lvwMain.View = System.Windows.Forms.View.Details;
            // 
            // colKey
            // 
            this.colKey.Text = "Key";
            this.colKey.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colKey.Width = 40;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 130;
            // 
            // GeoUnilListCTRL
            // 
            this.Controls.Add(this.lvwMain);
            this.Controls.Add(this.panHeader);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "GeoUnilListCTRL";
            this.Size = new System.Drawing.Size(202, 225);
            this.panHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    

        #endregion
        #endregion

        #region Private Functions

        private void InitializeComponents()
        {
            InitializeToolbarsManagers();
            localizeUserControlControls(this);
            
            // Column headers are localized in a separate step from the other child controls.
            CommonGuiServices.localizeListView(this, lvwMain);
        }
        
        private void InitializeToolbarsManagers()
        {
        }

        #endregion Private Functions
    }
}
