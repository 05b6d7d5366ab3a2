/*
 * Base user control for the panels that show an expense entry's extra fields. The host sets the
 * shared state: diary, entry, and the selected type, payment type and date. It then calls virtual
 * hooks that do nothing here and are overridden by derived panels. SetDescription writes a chosen
 * or typed description into the entry and raises DescriptionChanged so the host can react.
 */
using System;
using System.ComponentModel;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using static TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary.ExpenseEntryDetailCTRL;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary
{
    public class ExpenseEntryAdditionalInfoBaseCTRL : AppBaseUserControl
    {
        public ExpenseEntryAdditionalInfoBaseCTRL()
        {
            InitializeComponent();
        }

        #region public properties

        public AmountsViews AmountsView
        {
            // Worked out on every read from the P&L customisation flag: GrossNetVAT when it is on,
            // AmountOnly otherwise.
            get { return AppSession.Instance.SystemInfo.Values.ED_PL_Customisation ? AmountsViews.GrossNetVAT : AmountsViews.AmountOnly; }
        }

        /// <summary>
        /// Hidden from designer serialization so these runtime values are not written into designer
        /// code. The same applies to the properties below.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsChanged { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsChanging { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DiaryBO Diary { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EntryBO Entry { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EntryTypeVO SelectedEntryType { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EDPaymentTypeVO SelectedPaymentType { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime SelectedDate { get; set; }
        #endregion

        #region public methods

        public virtual void EnableEdit(bool isEditable) { }
        public virtual void RefreshData() { }
        /// <summary>
        /// The base has nothing to check and reports success. Overrides can return false to stop
        /// the host from going on.
        /// </summary>
        public virtual bool PopulateObjects()
        {
            return true;
        }
        public virtual void InitializeDropDowns() { }
        public virtual void InitializeComponents() { }
        public virtual void ResetEntry() { }
        /// <summary>
        /// The base only records the new type; the default-description flag is left to overrides.
        /// </summary>
        public virtual void SelectedTypeChanged(bool pUserDefaultDescription, EntryTypeVO pEntryType)
        {
            SelectedEntryType = pEntryType;
        }
        public virtual void SelectedPaymentTypeChanged(EDPaymentTypeVO pPaymentType)
        {
            SelectedPaymentType = pPaymentType;
        }

        public virtual void SelectedDateChanged(DateTime pSelectedDate)
        {
            SelectedDate = pSelectedDate;
        }

        #endregion

        #region public events

        public event EventHandler DescriptionChanged;

        #endregion

        #region protected methods

        /// <summary>
        /// Entry must be set before this is called. A list item supplies both the description
        /// object, taken from its Tag, and the display text. The Tag becomes null if it is not an
        /// EntryDescriptionVO.
        /// </summary>
        protected void SetDescription(Infragistics.Win.ValueListItem item, string text)
        {
            if (item != null)
            {
                Entry.Values.EntryDescription = item.Tag as EntryDescriptionVO;
                Entry.Values.Description = item.DisplayText;
            }
            else
            {
                Entry.Values.EntryDescription = null;
                Entry.Values.Description = text;
            }
            // The event fires in both cases, even when the text is unchanged.
            if (DescriptionChanged != null)
            {
                DescriptionChanged(this, new EventArgs());
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases designer-created components only on an explicit dispose, then defers to the
            // base control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
