/*
 * Offers bulk operations for a set of selected discount grid rows. PopulateView reads each row's
 * ID column and fetches that discount's detail and available actions once per id. For editable
 * discounts that expose the save action, it collects type keys, distributor institution codes and
 * product ids. From those lists it builds list view entries, each tagged with a resource key and
 * text pair, and shows the form only if any list has data. Activating an entry closes this form
 * and passes the tag and the collected lists to OperationSelectorDetailFRM.PopulateView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using TelsaVio.Client.Win.Base.Services;
using Dalnetix.Client.Win.GrossToNet;
using dalnetix.Client.Win.SharedResources;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Seltevan.Common.Utils;
using Infragistics.Win.Misc;
using welvolor.Common.Utils;

namespace welvolor.dalnetix.Client.Win.GrossToNet
{
    public class OperationSelectorFRM : AppBaseForm
    {
        public OperationSelectorFRM()
        {
            InitializeComponent();
            InitializeComponents();
        }

        /// <summary>
        /// Key and text pair of the chosen entry, taken from the list view item's Tag.
        /// </summary>
        private KeyValuePair<string, string> selected;
        private bool _showCheckBoxes = true;
        private bool _hideOkButton = false;
        /// <summary>
        /// One type key per qualifying row, so duplicates are expected; later checks use Distinct.
        /// </summary>
        private List<string> typeKeys = new List<string>();
        private List<Guid> items = new List<Guid>();
        private List<string> dic = new List<string>();
        /// <summary>
        /// Available actions per discount id, filled together with dtoList so both hold the same
        /// ids.
        /// </summary>
        private Dictionary<Guid, G2NActionsDto> available = new Dictionary<Guid, G2NActionsDto>();
        /// <summary>
        /// Cache of discount details, so rows of the same discount cost only one server round trip.
        /// </summary>
        private List<G2NDiscountDto> dtoList = new List<G2NDiscountDto>();
        /// <summary>
        /// Types allowed to carry multiple client codes, replaced on each PopulateView call from
        /// the module settings.
        /// </summary>
        private List<string> allowedTypes = new List<string>();

        /// <summary>
        /// Initializes the component.
        /// Translates the tile on the form content area.
        /// Loads the buttons images.
        /// </summary>
        private void InitializeComponents()
        {
            // Skips localization, resource loading and icon lookup when the form is opened in the
            // designer.
            if (IsDesignMode)
                return;

            // translate the controls on the form content area
            localizeFormControls(this);

            // load the buttons images
            WinFormStyleHelper.Instance.LoadResources(this);

            // Add the icon to the form
            this.Icon = ImageListFRM.GetIcon(ImageListFRM.Icons.G2NIcon);
        }

        /// <summary>
        /// A reference to the main listview
        /// </summary>
        public ListView MainList
        {
            get { return lvwMain; }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmdOk = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.panCommands = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(components);
            this.lvwMain = new System.Windows.Forms.ListView();
            this.panCommands.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cmdOk.Location = new System.Drawing.Point(247, 8);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(72, 24);
            this.cmdOk.TabIndex = 3;
            this.cmdOk.Text = "OK";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cmdCancel.Location = new System.Drawing.Point(336, 8);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(72, 24);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // panCommands
            // 
            this.panCommands.Controls.Add(this.cmdCancel);
            this.panCommands.Controls.Add(this.cmdOk);
            this.panCommands.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panCommands.Location = new System.Drawing.Point(0, 244);
            this.panCommands.Name = "panCommands";
            this.panCommands.Size = new System.Drawing.Size(421, 39);
            this.panCommands.TabIndex = 6;
            // 
            // lvwMain
            // 
            this.lvwMain.HideSelection = false;
            this.lvwMain.Location = new System.Drawing.Point(13, 13);
            this.lvwMain.Name = "lvwMain";
            this.lvwMain.Size = new System.Drawing.Size(386, 215);
            this.lvwMain.TabIndex = 7;
            this.lvwMain.UseCompatibleStateImageBehavior = false;
            this.lvwMain.Columns.Add(new System.Windows.Forms.ColumnHeader { Text = "Menu", Width = -1 });
            this.lvwMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwMain.FullRowSelect = true;
            this.lvwMain.ShowGroups = true;
            this.lvwMain.Width = -1;
            this.lvwMain.MultiSelect = false;
            this.lvwMain.Height = 10;
            this.lvwMain.View = System.Windows.Forms.View.List;
            this.lvwMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvwMain_MouseDown);
            this.lvwMain.Font = new System.Drawing.Font(this.lvwMain.Font.Name, 8F);
            this.lvwMain.SmallImageList = new System.Windows.Forms.ImageList { ImageSize = new System.Drawing.Size(1, 20) };
            this.lvwMain.Activation = System.Windows.Forms.ItemActivation.TwoClick;
            this.lvwMain.ItemActivate += new System.EventHandler(this.cmdOk_Click);
            // 
            // OperationSelectorFRM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(421, 283);
            this.Controls.Add(this.lvwMain);
            this.Controls.Add(this.panCommands);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "OperationSelectorFRM";
            Text = SharedStringsHelper.Text("tbData_Operations", "Bulk operations");
            this.CenterToScreen();
            this.panCommands.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ImprovedPanelCTRL improvedPanelCTRL1;
        private UltraButton ultraButton1;
        private UltraButton ultraButton2;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private UltraButton cmdOk;
        private UltraButton cmdCancel;
        private ImprovedPanelCTRL panCommands;
        private ListView lvwMain;
        private System.ComponentModel.IContainer components;

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            // With nothing selected the click does nothing and the form stays open.
            if (lvwMain.SelectedItems.Count == 0)
                return;

            // The tag set in PopulateView holds the resource key used to pick the operation in the
            // detail form.
            selected = lvwMain.SelectedItems.Count > 0 ? (KeyValuePair<string, string>)lvwMain.SelectedItems[0].Tag : new KeyValuePair<string, string>();

            // This form closes before the detail form is populated, and it passes its own list
            // instances along.
            this.Close();

            OperationSelectorDetailFRM frm = new OperationSelectorDetailFRM();
            frm.PopulateView(selected, typeKeys, items, dic, dtoList, allowedTypes);
        }

        private void lvwMain_MouseDown(object sender, MouseEventArgs e)
        {
            // Joins the tags of the selected items with commas; MultiSelect is off, so this is a
            // single tag's string form.
            string tag = "";
            if (lvwMain.SelectedItems.Count > 0)
            {
                foreach (ListViewItem each in lvwMain.SelectedItems)
                {
                    tag += (tag == "" ? "" : ",") + each.Tag;
                }
                // Starts a drag on every mouse down over a selection, carrying the joined tag text
                // as the data.
                lvwMain.DoDragDrop(tag, DragDropEffects.Scroll | DragDropEffects.Move | DragDropEffects.Copy);
            }
        }

        public async Task PopulateView(IList<DataRow> rows)
        {
            // With no rows, a warning is shown and the form is never displayed.
            if (rows.Count == 0)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msg_g2n_noProductSelected", "No row was selected."),
                                   SharedStringsHelper.Text("tit_g2n_noProductSelected", "Selected rows"),
                                   MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                return;
            }

            allowedTypes = Locator.Get<IG2NLocal>("G2NLocal").GetG2NModuleSettings().TypesWithMultipleClientCodes;

            foreach (DataRow row in rows)
            {
                // Returns null for a column the row's table lacks, so each optional attribute
                // below is skipped rather than throwing.
                string GetColumnValue(string column)
                {
                    if (!row.Table.Columns.Contains(column))
                        return null;
                    return Convert.ToString(row[column]);
                }

                // FIRST get the dto of the row in grid
                var id = (Guid)new GuidConverter().ConvertFromString(GetColumnValue("ID_0680")!);
                //if there are no rows of this discount have been called,
                //call server to find out if it is editable and if so, save dto and available data for future,  
                if (!dtoList.Any(x => x.Id == id))
                {
                    // Only the first row of a discount reaches the server. For example, three rows
                    // of one discount make one GetDetail and one GetAvailableActions call.
                    var dd = ServerProxy.Instance.GetDetail(id, false, false, true);
                    dtoList.Add(dd);

                    // Actions are asked for with a dto carrying only the fetched state, so they
                    // depend on the discount's state alone.
                    var aa = await ServerProxy.Instance.GetAvailableActions(new G2NDiscountDto { State = dd.State });
                    available.Add(id, aa);
                }

                //if available dictionary contains the discount and it is editable, begin to add atributes to lists 
                if (available.ContainsKey(id) && available[id].IsEditable)
                {
                    //check if allowed add or edit
                    if (available[id].Actions.Any(x => x.Id == "__SAVE__"))
                    {
                        //add type if exists
                        if (GetColumnValue("TYPE_NAME_0023") != null)
                            typeKeys.Add(dtoList.Where(x => x.Id == id).Select(y => y.Type.Key.ToString()).FirstOrDefault());

                        //add dic if exists
                        if (GetColumnValue("DISTRIB_INST_CODE_0681") != null)
                            dic.Add(GetColumnValue("DISTRIB_INST_CODE_0681")!);

                        //add items/products if exists
                        if (Guid.TryParse(GetColumnValue("ID_0685"), out var productId))
                            items.Add(productId);
                    }
                }
            }

            //create listview items for all included discounts
            string text = "";

            //If types list contains something, add listview item for Product and Condition
            if (typeKeys.Any())
            {
                // The validity change for conditions is offered whenever any qualifying row
                // supplied a type.
                text = SharedStringsHelper.Text("g2n_Condition_ValidTo", "Condition types validity change.");
                lvwMain.Items.Add(new ListViewItem(new[] { text }) { Tag = new KeyValuePair<string, string>("g2n_Condition_ValidTo", text) });

                // Types are taken from the editable, savable discounts only, and one allowed
                // type is enough to offer the add-code item, hence the break.
                foreach (var type in typeKeys.Distinct())
                {
                    //If at least one type is configured to allow multiple client codes,
                    //add DIC listview item
                    if (allowedTypes.Contains(type))
                    {
                        text = SharedStringsHelper.Text("g2n_DIC_add", "Add distributor institution code.");
                        lvwMain.Items.Add(new ListViewItem(new[] { text }) { Tag = new KeyValuePair<string, string>("g2n_DIC_add", text) });
                        break;
                    }
                }

                // Offered only when all qualifying rows share one type. For example, types A, A
                // offer it, while A, B do not.
                if (typeKeys.Distinct().Count() == 1)
                {
                    text = SharedStringsHelper.Text("g2n_Product_Add_or_Edit", "Add/Edit product.");
                    lvwMain.Items.Add(new ListViewItem(new[] { text }) { Tag = new KeyValuePair<string, string>("g2n_Product_Add_or_Edit", text) });
                }
            }

            //If product/item list contains something, add listview item for Product
            if (items.Any())
            {
                // Any collected product id enables both product operations.
                text = SharedStringsHelper.Text("g2n_Product_ValidTo", "Products validity change.");
                lvwMain.Items.Add(new ListViewItem(new[] { text }) { Tag = new KeyValuePair<string, string>("g2n_Product_ValidTo", text) });

                text = SharedStringsHelper.Text("g2n_Product_Discount", "Products discound value change.");
                lvwMain.Items.Add(new ListViewItem(new[] { text }) { Tag = new KeyValuePair<string, string>("g2n_Product_Discount", text) });
            }

            //If dic list contains something, add listview item for DIC
            if (dic.Any())
            {
                text = SharedStringsHelper.Text("g2n_DIC_ValidTo", "Distributors institution code validity change.");
                lvwMain.Items.Add(new ListViewItem(new[] { text }) { Tag = new KeyValuePair<string, string>("g2n_DIC_ValidTo", text) });
            }

            //if not selected discounts in dtoList are editable and have changing atributes, show error
            if (!typeKeys.Any() && !items.Any() && !dic.Any())
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msg_g2n_noOperation", "No operations for selected rows."),
                                   SharedStringsHelper.Text("tit_g2n_noOperation", "Avaliable operations"),
                                   MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Shown modelessly; the caller's await completes without waiting for a choice.
            this.Show();
        }
    }
}
