/*
 * Builds a modal picker for update request types. It turns a list of actions into rows of icon,
 * bold radio-style check box and description, laid out in a two-column table. Callers set
 * PassedURTypes and OptionsIGStyle, then call RefreshData. Checking a box records its action in
 * SelectedURType and unchecks the rest. Double-clicking a box also closes the form with OK, except
 * for exSadExDt. The caller reads SelectedURType once the dialog returns.
 */
using TelsaVio.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using Seltevan.Common.Utils;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Services;
using AppBaseForm = TelsaVio.Client.Win.Base.Services.AppBaseForm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Controls;
using Infragistics.Win;
using Infragistics.Win.Misc;
using welvolor.dalnetix.Core.Values;
using Infragistics.Win.UltraWinEditors;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using TelsaVio.Core.Objects;
using Serilog;

namespace welvolor.dalnetix.Client.Win.App.Forms.Requests
{
    public partial class UpdateRequestTypeSelectorFRM : AppBaseForm
    {
        private bool _changingCheckState;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<UpdateRequestVO.UpdateRequestAction> PassedURTypes { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<UpdateRequestVO.UpdateRequestAction> InducedURTypes { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UpdateRequestVO.UpdateRequestAction SelectedURType { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<PersonBO> Persons { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<InstitutionBO> Institutions { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string OptionsIGStyle { get; set; }

        /// <summary>
        /// The designer layout must exist before InitializeComponents touches cmdOk, btnBack and
        /// the icon.
        /// </summary>
        public UpdateRequestTypeSelectorFRM()
        {
            this.InitializeComponent();

            this.InitializeComponents();
        }

        private void InitializeComponents()
        {
            // The Visual Studio designer also runs this constructor, so the styling, localization
            // and icon lookups are skipped there.
            if (this.IsDesignMode) return;

            //Style initialization
            WinFormStyleHelper.Instance.LoadResources(this);
            this.localizeFormControls(this);

            this.cmdOk.Enabled = false;
            this.btnBack.Enabled = false;

            // The key is looked up first, and the English text is the fallback.
            this.Text = base.LocalizeKey("UR_TypeSelFRM", "Update Request type selector");
            this.Icon = ImageListFRM.Instance.ilstGetIconFromName("User_UpdateRequest.png");
        }

        public void RefreshData()
        {
            RefreshData(this.PassedURTypes);
        }

        /// <summary>
        /// Rebuilds the table from pList: clears old rows, disables both buttons and resets
        /// SelectedURType so a pick from an earlier list is not carried over. An empty list leaves
        /// the table with no rows.
        /// </summary>
        public void RefreshData(List<UpdateRequestVO.UpdateRequestAction> pList)
        {
            this.btnBack.Enabled = false;
            this.cmdOk.Enabled = false;
            this.tlpMain.Controls.Clear();

            this.SelectedURType = default(UpdateRequestVO.UpdateRequestAction);

            foreach (UpdateRequestVO.UpdateRequestAction p in pList)
            {
                this.InsertOption(p);
            }

            // The height is fitted to the rows: with header and bottom panels of 50 each and a
            // 300-high table, the new height is 50 + 50 + 300 + 35 = 435, and the width is kept.
            this.Size = new Size(this.Size.Width, panBottom.Height + panHeader.Height + tlpMain.Height + 35);
        }

        /// <summary>
        /// Adds three controls per action. The icon goes in the 50-wide first column and spans two
        /// rows. The check box fills the second column of the first row. Because the span occupies
        /// the first column of the next row, the label flows into that row's second column.
        /// </summary>
        private void InsertOption(UpdateRequestVO.UpdateRequestAction pType)
        {
            //Icon
            UltraPictureBox imgIcon = new UltraPictureBox();
            // The image is looked up by the enum name.
            imgIcon.Image = ImageListFRM.Instance.ilstLargeGetImageFromName(pType.ToString());
            imgIcon.Appearance.ImageVAlign = VAlign.Middle;
            imgIcon.Dock = DockStyle.Top;
            imgIcon.StyleSetName = this.OptionsIGStyle;
            this.tlpMain.Controls.Add(imgIcon);
            this.tlpMain.SetRowSpan(imgIcon, 2);

            //Check Box
            var chkType = new UltraCheckEditor();
            // The caption key is "UR_" plus the enum name, and the description uses the same key
            // with "_ToolTip". Both fall back to the plain enum name.
            chkType.Text = SharedStringsHelper.Text("UR_" + pType.ToString(), pType.ToString());
            chkType.Appearance.FontData.Bold = DefaultableBoolean.True;
            chkType.Appearance.FontData.SizeInPoints = 11F;
            chkType.StyleSetName = this.OptionsIGStyle;
            chkType.GlyphInfo = UIElementDrawParams.Office2007RadioButtonGlyphInfo;
            chkType.Dock = DockStyle.Fill;
            // The Tag carries the action back to the check box event handlers.
            chkType.Tag = pType;
            chkType.Margin = new Padding(5, 17, 3, 5);
            chkType.CheckedChanged += new EventHandler(this.check_CheckedChanged);
            chkType.DoubleClick += new EventHandler(this.check_DoubleClick);
            this.tlpMain.Controls.Add(chkType);

            //Details
            UltraLabel lblDetails = new UltraLabel();
            lblDetails.Text = SharedStringsHelper.Text("UR_" + pType.ToString() + "_ToolTip", pType.ToString());
            lblDetails.Dock = DockStyle.Fill;
            lblDetails.AutoSize = true;
            lblDetails.Margin = new Padding(40, 3, 3, 3);
            lblDetails.StyleSetName = this.OptionsIGStyle;
            this.tlpMain.Controls.Add(lblDetails);
        }

        private void check_DoubleClick(object sender, EventArgs e)
        {
            var selection = (UltraCheckEditor)sender;

            SelectedURType = (UpdateRequestVO.UpdateRequestAction)selection.Tag;
            // For exSadExDt, a double click only records the choice and leaves the form open.
            if (SelectedURType != UpdateRequestVO.UpdateRequestAction.exSadExDt)
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// The boxes act as one choice: checking a type records it and clears the other boxes.
        /// </summary>
        private void check_CheckedChanged(object sender, EventArgs e)
        {
            var selection = (UltraCheckEditor)sender;
            // Clearing the other boxes raises this handler again for each of them, and this early
            // return stops that from going further. Unchecking a box by hand leaves SelectedURType
            // unchanged.
            if (!selection.Checked)
            {
                return;
            }

            SelectedURType = (UpdateRequestVO.UpdateRequestAction)selection.Tag;
            foreach (var other in this.tlpMain.Controls.OfType<UltraCheckEditor>())
            {
                if (!ReferenceEquals(other, selection))
                {
                    other.Checked = false;
                }
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // Rebuilds the list from PassedURTypes, which drops any rows that came from a
            // different list.
            this.RefreshData();
        }
    }
}
