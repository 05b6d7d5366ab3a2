/*
 * Shows a borderless popup with a horizontal strip of square image buttons, one per entry in
 * DisplayOptions, and records which option was clicked. Callers set DisplayOptions, and optionally
 * ButtonSize, DisplayTextProperty and ImageNameProperty, then call RefreshData to build the
 * buttons. Tooltip text and image names are read by reflection from each option's runtime type, so
 * each caller can choose which properties supply them. A click stores the button's option in
 * SelectedOption and sets DialogResult to OK, which closes the form when it is shown modally. The
 * Shown handler reapplies the strip's size.
 */
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using dalnetix.Client.Win.SharedResources;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolTip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using welvolor.Common.Utils;
namespace welvolor.dalnetix.Client.Win.Base.Forms
{
    public partial class GraphicPopupPickerFRM : AppBaseForm
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IValueObject> DisplayOptions
        {
            get { return _DisplayOptions; }
            set { _DisplayOptions = value; }
        }
        private List<IValueObject> _DisplayOptions = new List<IValueObject>();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Int32 ButtonSize
        {
            get { return _ButtonSize; }
            set { _ButtonSize = value; }
        }
        /// <summary>
        /// The default matches the designer's 36x36 client size.
        /// </summary>
        private Int32 _ButtonSize = 36;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String DisplayTextProperty
        {
            get { return _DisplayTextProperty; }
            set { _DisplayTextProperty = value; }
        }
        /// <summary>
        /// This is the property name read for tooltip text. An option type without such a property
        /// gets no tooltip.
        /// </summary>
        private String _DisplayTextProperty = "DisplayName";
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String ImageNameProperty
        {
            get { return _ImageNameProperty; }
            set { _ImageNameProperty = value; }
        }
        /// <summary>
        /// With the empty default, no property name matches, so images come from the ActivityTypeVO
        /// branch.
        /// </summary>
        private String _ImageNameProperty = "";
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IValueObject SelectedOption
        {
            get;
            set;
        }
        public GraphicPopupPickerFRM()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // Resource loading is skipped in the designer.
            if (IsDesignMode)
            {
                return;
            }
            WinFormStyleHelper.Instance.LoadResources(this);
        }

        public void RefreshData()
        {
            Int32 index = 0;
            foreach (var opt in DisplayOptions)
            {
                UltraButton btn = new UltraButton();
                btn.Size = new Size(ButtonSize, ButtonSize);
                btn.AutoSize = false;
                PropertyInfo prop = opt.GetType().GetProperty(DisplayTextProperty);
                if (prop != null)
                {
                    ttMan.SetUltraToolTip(btn, new UltraToolTipInfo(prop.GetValue(opt, null).ToString(), Infragistics.Win.ToolTipImage.Info, "", DefaultableBoolean.True));
                }
                prop = opt.GetType().GetProperty(ImageNameProperty);
                String Name = "";
                if (prop != null)
                {
                    Name = prop.GetValue(opt, null).ToString();
                    // The large image list is tried first. The regular list is the fallback when
                    // the name is not found there.
                    Image img = ImageListFRM.Instance.ilstLargeGetImageFromName(Name);
                    if (img == null)
                    {
                        img = ImageListFRM.Instance.ilstGetImageFromName(Name);
                    }
                    btn.Appearance.Image = img;
                }
                else if (opt is ActivityTypeVO)
                {
                    // The detail's large icon is used only once the detail is loaded. Otherwise
                    // the image is looked up by TypeKey in the large list.
                    if (((ActivityTypeVO)opt).ActivityDetail == null || !((ActivityTypeVO)opt).ActivityDetail.IsLoaded)
                    {
                        btn.Appearance.Image = ImageListFRM.Instance.ilstLargeGetImageFromName(((ActivityTypeVO)opt).TypeKey);
                    }
                    else
                    {
                        btn.Appearance.Image = ((ActivityTypeVO)opt).ActivityDetail.LargeIcon;
                    }
                }
                btn.Appearance.ImageHAlign = HAlign.Center;
                btn.Appearance.ImageVAlign = VAlign.Middle;
                // Buttons are laid out left to right. With ButtonSize 36, the third button lands
                // at x=72.
                btn.Location = new Point(ButtonSize * index++, 0);
                btn.Margin = new Padding(0);
                // The option travels in Tag so the shared click handler can recover it.
                btn.Tag = opt;
                btn.Click += new EventHandler(btn_Click);
                // Without its own style set name, the form falls back to "BaseStyle".
                btn.StyleSetName = string.IsNullOrEmpty(IGStyleSetName) ? "BaseStyle" : IGStyleSetName;
                this.Controls.Add(btn);
            }
            // Four options at size 36 give a 144 by 36 form.
            Width = ButtonSize * DisplayOptions.Count;
            Height = ButtonSize;
        }

        private void btn_Click(object sender, EventArgs e)
        {
            SelectedOption = ((UltraButton)sender).Tag as IValueObject;
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void GraphicPopupPickerFRM_Shown(object sender, EventArgs e)
        {
            // The size is set again once the form is displayed, so it still fits exactly the row
            // of buttons.
            Width = ButtonSize * DisplayOptions.Count;
            Height = ButtonSize;
        }
    }
}
