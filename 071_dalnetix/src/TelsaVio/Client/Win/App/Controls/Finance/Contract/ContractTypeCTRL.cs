/*
 * Implements a WinForms user control for picking one or more contract types or contract states,
 * and lists the picked names in a read-only multiline text box. The candidate list is built lazily
 * into _typeSelection on the first browse or the first SelectedType assignment. Which list is read
 * depends on ContractType and FilterByRights at that moment, and the dictionary is not rebuilt
 * afterwards, so both should be set before first use. Browsing, assigning and clearing all update
 * the Selected flags and then call ViewSelected to redraw the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.ViewModel;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values.Finance.Contract;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

namespace TelsaVio.Client.Win.App.Controls.Finance.Contract
{
    public class ContractTypeCTRL : AppBaseUserControl
    {
        private UltraGroupBox grpBox;
        private UltraButton cmdClear;
        private UltraButton cmdBrowse;
        private UltraTextEditor txtType;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Maps TypeKey to TypeSelection and stays null until LoadTypeSelection runs;
        /// ListDictionary enumerates in insertion order, so the displayed order follows the source
        /// list.
        /// </summary>
        private ListDictionary _typeSelection = null;
        /// <summary>
        /// Decides both the caption and which source list LoadTypeSelection reads.
        /// </summary>
        private ContractTypeEnum _contractType;

        #region private class TypeSelection

        /// <summary>
        /// Pairs a type value with its checked flag; these flags are what SelectedType returns and
        /// ViewSelected shows.
        /// </summary>
        private class TypeSelection
        {
            internal TypeSelection(TypeVO pTypeVo, bool pSelected)
            {
                this.TypeVo = pTypeVo;
                this.Selected = pSelected;
            }

            internal TypeVO TypeVo;
            internal bool Selected;
        }

        #endregion

        #region Constructor

        public ContractTypeCTRL()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // In the designer the control keeps its designer defaults; localization and image
            // lookups run only at runtime.
            if (IsDesignMode) return;

            _contractType = ContractTypeEnum.Type;

            grpBox.Text = LocalizationHelper.Instance.getResString(this, "grpBox.Text", grpBox.Text);

            //Set Images
            cmdBrowse.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_add.png");
            cmdClear.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_delete.png");
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpBox = new UltraGroupBox();
            this.cmdClear = new UltraButton();
            this.cmdBrowse = new UltraButton();
            this.txtType = new UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).BeginInit();
            this.grpBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtType)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBox
            // 
            this.grpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBox.Controls.Add(this.cmdClear);
            this.grpBox.Controls.Add(this.cmdBrowse);
            this.grpBox.Controls.Add(this.txtType);
            this.grpBox.Location = new System.Drawing.Point(0, 0);
            this.grpBox.Name = "grpBox";
            this.grpBox.Size = new System.Drawing.Size(201, 65);
            this.grpBox.TabIndex = 0;
            this.grpBox.Text = "Contract Type";
            // 
            // cmdClear
            // 
            this.cmdClear.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            appearance3.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance3.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdClear.Appearance = appearance3;
            this.cmdClear.ForeColor = System.Drawing.Color.Firebrick;
            this.cmdClear.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdClear.Location = new System.Drawing.Point(175, 39);
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.Size = new System.Drawing.Size(22, 22);
            this.cmdClear.TabIndex = 3;
            this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance2.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdBrowse.Appearance = appearance2;
            this.cmdBrowse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdBrowse.Location = new System.Drawing.Point(175, 16);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(22, 22);
            this.cmdBrowse.TabIndex = 2;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // txtType
            // 
            this.txtType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtType.CausesValidation = false;
            this.txtType.Location = new System.Drawing.Point(7, 16);
            this.txtType.Multiline = true;
            this.txtType.Name = "txtType";
            this.txtType.ReadOnly = true;
            this.txtType.Size = new System.Drawing.Size(167, 44);
            this.txtType.TabIndex = 1;
            this.txtType.TabStop = false;
            // 
            // ContractTypeCTRL
            // 
            this.Controls.Add(this.grpBox);
            this.Name = "ContractTypeCTRL";
            this.Size = new System.Drawing.Size(201, 65);
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).EndInit();
            this.grpBox.ResumeLayout(false);
            this.grpBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtType)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Properties

        /// <summary>
        /// get/set filter list by user rights
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean FilterByRights { get; set; }

        /// <summary>
        /// get/set selected type(s)
        ///		Get   - returns list of TypeVO (CoStateTypeVO or CoTypeVO)
        ///		Set   - sets selected items
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public ArrayList SelectedType
        {
            // Builds a new list of the TypeVo of every selected entry in dictionary order; it is
            // empty when nothing is selected or the list was never loaded.
            get
            {
                ArrayList lReturnList = new ArrayList();

                if (_typeSelection != null)
                    foreach (DictionaryEntry lDE in _typeSelection)
                    {
                        if ((lDE.Value as TypeSelection).Selected)
                            lReturnList.Add((lDE.Value as TypeSelection).TypeVo);
                    }

                return lReturnList;
            }
            set
            {
                // Assigning loads the list if needed, clears all flags, then marks each entry
                // whose key equals the TypeKey of a CoStateTypeVO or CoTypeVO in value. Items of
                // other types and unknown keys are ignored, and value must not be null.
                if (IsDesignMode) return;

                if (_typeSelection == null)
                    LoadTypeSelection();

                // Clearing first makes an assignment replace the selection rather than add to it.
                Reset();

                foreach (object lItem in value)
                {
                    if (lItem is CoStateTypeVO)
                    {
                        CoStateTypeVO tmp = (CoStateTypeVO)lItem;

                        foreach (DictionaryEntry lDE in _typeSelection)
                        {
                            // Matching is by key string, so a different object instance with the
                            // same key still selects the entry.
                            if (lDE.Key.ToString() == tmp.TypeKey)
                                (lDE.Value as TypeSelection).Selected = true;
                        }
                    }
                    else if (lItem is CoTypeVO)
                    {
                        CoTypeVO tmp = (CoTypeVO)lItem;

                        foreach (DictionaryEntry lDE in _typeSelection)
                        {
                            if (lDE.Key.ToString() == tmp.TypeKey)
                                (lDE.Value as TypeSelection).Selected = true;
                        }
                    }
                }

                ViewSelected();
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContractTypeEnum ContractType
        {
            get { return this._contractType; }
            set
            {
                this._contractType = value;

                // In the designer fixed English captions are shown; at runtime captions come from
                // shared strings, with the current caption as fallback.
                if (DesignMode)
                {
                    if (_contractType == ContractTypeEnum.Type)
                    {
                        this.grpBox.Text = "Contract Type";
                    }
                    else
                    {
                        this.grpBox.Text = "Contract State";
                    }
                }
                else
                {
                    if (_contractType == ContractTypeEnum.Type)
                    {
                        this.grpBox.Text = SharedStringsHelper.Text("grpBox.Text", this.grpBox.Text);
                    }
                    else
                    {
                        // The state caption tries "grpBox.TextState", then "grpBoxTextState", then
                        // keeps the current text.
                        this.grpBox.Text = SharedStringsHelper.Text("grpBox.TextState", SharedStringsHelper.Text("grpBoxTextState", this.grpBox.Text));
                    }
                }
            }
        }

        #endregion

        #region Events

        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            if (_typeSelection == null)
                LoadTypeSelection();

            var selector = new ListSelectorViewModel();

            // Passes one item per entry with its current flag, TypeName as text and TypeVo as
            // payload, and opens the dialog 10 pixels right of the control's top-right corner in
            // screen coordinates.
            selector.DisplayDialog(_typeSelection.Values.Cast<TypeSelection>().Select(
                x => new ListSelectorItem(x.Selected, x.TypeVo.TypeName, x.TypeVo)).ToList(), this.PointToScreen(new Point(this.Width + 10, 0)));

            // A null ReturnObject is treated as a cancel, and the previous selection is kept.
            if (selector.ReturnObject != null)
            {
                // The returned payloads are the TypeVo objects handed in; each entry's flag
                // becomes whether its TypeVo is among them, so entries left out of the result are
                // unchecked.
                var res = ((List<object>)selector.ReturnObject).Cast<TypeVO>();

                IDictionaryEnumerator lEnumerator = _typeSelection.GetEnumerator();
                while (lEnumerator.MoveNext())
                {
                    (lEnumerator.Value as TypeSelection).Selected = res.Contains((lEnumerator.Value as TypeSelection).TypeVo);
                }

                ViewSelected();
            }
        }


        /// <summary>
        /// Reads the rights-based list when FilterByRights is set and the full static list
        /// otherwise, for types or states per ContractType. Null items are skipped, and a duplicate
        /// TypeKey makes ListDictionary.Add throw.
        /// </summary>
        private void LoadTypeSelection()
        {
            _typeSelection = new ListDictionary();

            IEnumerable<TypeVO> _types;

            if (this._contractType == ContractTypeEnum.Type)
            {
                _types = FilterByRights ? CoTypeInGroupBO.ListForUser(AppSession.Instance.DataOwnerUser.Values, false) : CoTypeSL.Instance.List;
            }
            else
            {
                _types = FilterByRights ? AppSession.Instance.ContractStatesByRight : CoStateTypeSL.Instance.List;
            }

            foreach (TypeVO lItem in _types)
            {
                if (lItem != null)
                    _typeSelection.Add(lItem.TypeKey, new TypeSelection(lItem, false));
            }
        }


        /// <summary>
        /// Rewrites the text box with one DisplayName line per selected entry; it needs
        /// _typeSelection to be loaded, which every caller ensures.
        /// </summary>
        private void ViewSelected()
        {
            int lCount = 0;
            txtType.Clear();

            foreach (DictionaryEntry lDE in _typeSelection)
            {
                if ((lDE.Value as TypeSelection).Selected)
                {
                    txtType.AppendText((lDE.Value as TypeSelection).TypeVo.DisplayName + "\r\n");
                    lCount++;
                }
            }

            txtType.Scrollbars = ScrollBars.None;

            // use the number of visible lines to determin if we need to scroll
            if (txtType.Font.Height * (lCount + 1) > txtType.Height)
            {
                txtType.Scrollbars = ScrollBars.Vertical;
            }
        }


        private void cmdClear_Click(object sender, EventArgs e)
        {
            Reset();
        }


        /// <summary>
        /// Does nothing before the list is loaded; otherwise it unchecks every entry and empties
        /// the text box, and it is also used by the SelectedType setter.
        /// </summary>
        public void Reset()
        {
            if (_typeSelection == null)
                return;

            foreach (DictionaryEntry lDE in _typeSelection)
            {
                (lDE.Value as TypeSelection).Selected = false;
            }

            ViewSelected();
        }


        #endregion
    }
}
