/*
 * Turns an Infragistics combo editor into a contract picker with a delayed search. While the user
 * types and no list item is selected, a one-second timer restarts. When it ticks with at least
 * four characters typed and searching allowed, the list is filled from
 * ContractSelector.ListContracts. Choosing an item, either on text change or on leaving the field,
 * stores the ContractDto, sets the tooltip, stops the timer and marks the control dirty. The
 * right-hand buttons either open the contract in a dialog or clear it.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dalnetix.Core.Dto;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using TelsaVio.Client.Win.Base.Services;

using TelsaVio.Core.Values.Finance.Contract;
using dalnetix.Client.Win.SharedResources;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract
{
	public class ContractSelectorCTRL : AppBaseUserControl
	{
		private IContainer components;

		private ContractDto _contractDto;

		private UltraComboEditor cmbParent;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1;
		private System.Windows.Forms.Timer timParentContract;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ContractDto Contract
		{
			get
			{
				return _contractDto;
			}
			set
			{
				_contractDto = value;
				// A null contract empties the combo text, and the tooltip always copies whatever
				// text results.
				this.cmbParent.Text = ((_contractDto != null) ? _contractDto.CustomDisplayName: null);
				this.ultraToolTipInfo1.ToolTipText = this.cmbParent.Text;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	    public IContractSelector ContractSelector { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	    public bool IsDirty { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	    public bool TimerEnabled { get; set; }

        public ContractSelectorCTRL()
		{
			InitializeComponent();
			InitializeComponents();
			// This flag gates only the search inside the tick handler; the timer itself still
			// starts and ticks when it is false.
			TimerEnabled = true;
		}

		private void InitializeComponents()
		{
			this.ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", ToolTipImage.Default, null, DefaultableBoolean.Default);
			this.ultraToolTipManager1.SetUltraToolTip(cmbParent, ultraToolTipInfo1);

			//detay butonu
			this.cmbParent.ButtonsRight["btnDetail"].Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName(
				"Contract.png");

			this.cmbParent.ButtonsRight["btnDelete"].Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName(
				"Delete.png");
			
		}


	    /// <summary>
	    /// The detail button stays enabled even when the control is read-only, so a contract can
	    /// still be viewed; disabling also suppresses searches.
	    /// </summary>
	    public void SetEnabled(bool Enabled)
	    {
		    cmbParent.ReadOnly = !Enabled;
			cmbParent.ButtonsRight["btnDelete"].Enabled = Enabled;
			cmbParent.ButtonsRight["btnDetail"].Enabled = true;
			this.TimerEnabled = Enabled;
	    }

		private void cmbParent_EditorButtonClick(object sender, EditorButtonEventArgs e)
		{
			if (e.Button.Key == "btnDetail" && Contract != null)
			{
				// The local variable hides the property here, so this.Contract is needed to read
				// the selected id; the business object is loaded by that id before its Values go
				// to the form.
				var Contract = new TelsaVio.Core.Objects.Finance.Contract.ContractBO(new ContractVO(this.Contract.Id));

				Contract.ensureLoaded();

				Dictionary<string, object> arg = new Dictionary<string, object>();
				arg.Add("ShowAsDialog", true);
				GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Finance_Contract_ContractFRM, new object[]
				{
				Contract.Values,
				arg
				});
			}


			if (e.Button.Key == "btnDelete")
			{
				// Text, selected item and list source are all cleared, so a stale result list
				// cannot be reselected.
				this.cmbParent.Text = "";
				this.cmbParent.SelectedItem = null;
				// Contract is set to null after the text is emptied, and the removal marks the
				// control dirty.
				this.cmbParent.DataSource = null;
				this.Contract = null;
				this.ultraToolTipInfo1.ToolTipText = "";
				this.SetDirty();
			}
		}

		private void cmbParent_TextChanged(object sender, EventArgs e)
		{
			// With a selected item the choice is accepted. Otherwise each keystroke restarts the
			// 1000 ms interval, so typing "ABCDE" quickly triggers one search a second after the
			// last key.
			if (cmbParent.SelectedItem != null && cmbParent.SelectedItem.ListObject != null)
			{
				this.Contract = cmbParent.SelectedItem.ListObject as ContractDto;
				this.ultraToolTipInfo1.ToolTipText = this.Contract.CustomDisplayName;
				this.timParentContract.Enabled = false;
				this.SetDirty();
			}
			else
			{
				this.ultraToolTipInfo1.ToolTipText = "";
				if (this.timParentContract.Enabled)
				{
					this.timParentContract.Stop();
					this.timParentContract.Start();
				}
				else
				{
					this.timParentContract.Enabled = true;
				}
			}
		}

		private void SetDirty()
		{
			IsDirty = true;
		}

		private void cmbParent_Leave(object sender, EventArgs e)
		{
			// Typed text that matches no list item leaves Contract unchanged when focus leaves.
			if (cmbParent.SelectedItem != null)
			{
				if (cmbParent.SelectedItem.ListObject is ContractDto)
				{
					this.Contract = cmbParent.SelectedItem.ListObject as ContractDto;
					this.ultraToolTipInfo1.ToolTipText = this.Contract.CustomDisplayName;
					this.timParentContract.Enabled = false;
					this.SetDirty();
				}
			}
        }

		private void timParentContract_Tick(object sender, EventArgs e)
		{
			// Shorter text, such as "AB", leaves the timer running, so it ticks again every second
			// until four characters exist or an item is picked.
			if (cmbParent.Text.ToString().Length >= 4 && this.TimerEnabled)
            {
				string textWrite = cmbParent.Text.ToString();

                // ContractSelector must be assigned before the first qualifying tick.
                this.cmbParent.DataSource = ContractSelector.ListContracts(textWrite);
                this.cmbParent.DisplayMember = ContractSelector.DisplayMember;
                this.timParentContract.Enabled = false;
            }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton("btnDelete");
            Infragistics.Win.UltraWinEditors.EditorButton editorButton2 = new Infragistics.Win.UltraWinEditors.EditorButton("btnDetail");
            this.cmbParent = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.timParentContract = new System.Windows.Forms.Timer(this.components);
            this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.cmbParent)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbParent
            // 
            this.cmbParent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbParent.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            editorButton1.Key = "btnDelete";
            editorButton2.Key = "btnDetail";
            this.cmbParent.ButtonsRight.Add(editorButton1);
            this.cmbParent.ButtonsRight.Add(editorButton2);
            this.cmbParent.Location = new System.Drawing.Point(0, 0);
            this.cmbParent.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.cmbParent.MaxDropDownItems = 20;
            this.cmbParent.Name = "cmbParent";
            this.cmbParent.Size = new System.Drawing.Size(295, 21);
            this.cmbParent.TabIndex = 1;
            this.cmbParent.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.cmbParent_EditorButtonClick);
            this.cmbParent.TextChanged += new System.EventHandler(this.cmbParent_TextChanged);
            this.cmbParent.Leave += new System.EventHandler(this.cmbParent_Leave);
            // 
            // timParentContract
            // 
            this.timParentContract.Interval = 1000;
            this.timParentContract.Tick += new System.EventHandler(this.timParentContract_Tick);
            // 
            // ultraToolTipManager1
            // 
            this.ultraToolTipManager1.ContainingControl = this;
            // 
            // ContractSelectorCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbParent);
            this.Name = "ContractSelectorCTRL";
            this.Size = new System.Drawing.Size(295, 21);
            ((System.ComponentModel.ISupportInitialize)(this.cmbParent)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
