/*
 * A WinForms user control that shows profile groups and their items in an Infragistics tree, for
 * an owner that is either a person or an institution. RefreshData loads the base groups from the
 * session and adds one root node per group that has at least one item somewhere below it, sorted
 * by SortOrder. Child nodes are created only when a node is about to expand (BeforeExpand calls
 * RefreshNode), and every node's Key is its object's Id string. The selection setters rely on
 * those keys: they expand ancestor groups from the root down until the target node exists.
 * Selecting a node raises AfterSelect, and menu clicks or a double-click raise ActionRequest; the
 * host then reads SelectedGroup or SelectedItem to act.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Dalnetix.Core.Dao;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Serilog;

namespace TelsaVio.Client.Win.App.Controls.Profiles
{
    public class TreeViewCTRL : AppBaseUserControl
    {
        /// <summary>
        /// The action a host is asked to perform; the event carries only this value, so the target
        /// must be read from the selection properties.
        /// </summary>
        public enum RequestedActions : byte
        {
            AddItem,
            AddBaseGroup,
            AddSubGroup,
            EditItem,
            EditGroup,
            DeleteItem,
            DeleteGroup,
            DoubleClick
        }

        private static readonly ILogger log = Log.ForContext(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public TreeViewCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        /// <summary>
        /// Wires the tree events. Single selection means SelectedItems never holds more than one
        /// entry; any failure is shown to the user rather than thrown from the constructor.
        /// </summary>
        private void InitializeComponents()
        {
            try
            {
                tvwMain.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;

                // BeforeExpand is what fills in children, so without it group nodes would stay
                // empty.
                tvwMain.BeforeExpand += tvwMain_BeforeExpand;
                tvwMain.AfterSelect += tvwMain_AfterSelect;
                tvwMain.DoubleClick += tvwMain_DoubleClick;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void InitializeToolbarsManagers()
        {
        }

        /// <summary>
        /// Payload for ActionRequest; the parameterless constructor leaves Action at its default,
        /// AddItem.
        /// </summary>
        public class ActionRequestEventArgs : EventArgs
        {
            private RequestedActions _action;

            public RequestedActions Action
            {
                get { return _action; }
            }

            public ActionRequestEventArgs()
            {
            }

            public ActionRequestEventArgs(RequestedActions pAction)
            {
                _action = pAction;
            }
        }

        public delegate void ActionRequestEventHandler(object sender, ActionRequestEventArgs e);

        public event ActionRequestEventHandler ActionRequest;

        /// <summary>
        /// Raises ActionRequest only when at least one handler is attached, so clicks do nothing
        /// without a subscriber.
        /// </summary>
        protected void OnActionRequest(ActionRequestEventArgs e)
        {
            if (ActionRequest != null)
                ActionRequest(this, e);
        }

        /// <summary>
        /// Payload for AfterSelect, carrying either a DynFldItemVO or a
        /// DynFldGroupVO.AccessListItem, depending on the node type.
        /// </summary>
        public class AfterSelectEventArgs : EventArgs
        {
            private IValueObject _selObj;

            public IValueObject SelectedObject
            {
                get { return _selObj; }
            }

            public AfterSelectEventArgs()
            {
            }

            public AfterSelectEventArgs(IValueObject pSelectedObject)
            {
                _selObj = pSelectedObject;
            }
        }

        public delegate void AfterSelectEventHandler(object sender, AfterSelectEventArgs e);

        public event AfterSelectEventHandler AfterSelect;

        /// <summary>
        /// Raises AfterSelect only when at least one handler is attached.
        /// </summary>
        protected void OnAfterSelect(AfterSelectEventArgs e)
        {
            if (AfterSelect != null)
                AfterSelect(this, e);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The tree itself; node Keys are Id strings and node Tags hold the group or item objects.
        /// </summary>
        private Infragistics.Win.UltraWinTree.UltraTree tvwMain;
        /// <summary>
        /// Fallback icons looked up by index: 2/3 and 4/5 for groups (collapsed/expanded,
        /// read-only/writable) and 6/7 for items.
        /// </summary>
        private System.Windows.Forms.ImageList imgList;
        /// <summary>
        /// Assigned to the tree at design time; its single entry raises AddBaseGroup.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cntxtMenuBase;
        private System.Windows.Forms.ToolStripMenuItem menuItem7;
        /// <summary>
        /// Its entries raise AddSubGroup, AddItem, EditGroup and DeleteGroup; the "-" entry has no
        /// handler.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cntxtMenuGroups;
        private System.Windows.Forms.ToolStripMenuItem miAddSubgroup;
        private System.Windows.Forms.ToolStripMenuItem miAddItem;
        private System.Windows.Forms.ToolStripMenuItem menuItem5;
        private System.Windows.Forms.ToolStripMenuItem miEditGroup;
        private System.Windows.Forms.ToolStripMenuItem miDeleteGroup;
        /// <summary>
        /// Its entries raise AddItem ("Add new item"), EditItem and DeleteItem.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cntxtMenuItems;
        private System.Windows.Forms.ToolStripMenuItem menuItem3;
        private System.Windows.Forms.ToolStripMenuItem menuItem1;
        private System.Windows.Forms.ToolStripMenuItem miEditItem;
        private System.Windows.Forms.ToolStripMenuItem miDeleteItem;
        private System.ComponentModel.IContainer components;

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeViewCTRL));
            this.tvwMain = new Infragistics.Win.UltraWinTree.UltraTree();
            this.cntxtMenuBase = new System.Windows.Forms.ContextMenuStrip();
            this.menuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.cntxtMenuGroups = new System.Windows.Forms.ContextMenuStrip();
            this.miAddSubgroup = new System.Windows.Forms.ToolStripMenuItem();
            this.miAddItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.miDeleteGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.cntxtMenuItems = new System.Windows.Forms.ContextMenuStrip();
            this.menuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miDeleteItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.tvwMain)).BeginInit();
            this.SuspendLayout();
            // 
            // tvwMain
            // 
            this.tvwMain.AllowDrop = false;
            this.tvwMain.ContextMenuStrip = this.cntxtMenuBase;
            this.tvwMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvwMain.Location = new System.Drawing.Point(0, 0);
            this.tvwMain.Name = "tvwMain";
            this.tvwMain.Size = new System.Drawing.Size(128, 96);
            this.tvwMain.TabIndex = 3;
            // 
            // cntxtMenuBase
            // 
            this.cntxtMenuBase.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem7});
            // 
            // menuItem7
            // 
            this.menuItem7.Text = "Add group";
            this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
            // 
            // imgList
            // 
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgList.Images.SetKeyName(0, "");
            this.imgList.Images.SetKeyName(1, "");
            this.imgList.Images.SetKeyName(2, "");
            this.imgList.Images.SetKeyName(3, "");
            this.imgList.Images.SetKeyName(4, "");
            this.imgList.Images.SetKeyName(5, "");
            this.imgList.Images.SetKeyName(6, "");
            this.imgList.Images.SetKeyName(7, "");
            this.imgList.Images.SetKeyName(8, "");
            this.imgList.Images.SetKeyName(9, "");
            // 
            // cntxtMenuGroups
            // 
            this.cntxtMenuGroups.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miAddSubgroup,
            this.miAddItem,
            this.menuItem5,
            this.miEditGroup,
            this.miDeleteGroup});
            // 
            // miAddSubgroup
            // 
            this.miAddSubgroup.Text = "Add subgroup";
            this.miAddSubgroup.Click += new System.EventHandler(this.miAddSubgroup_Click);
            // 
            // miAddItem
            // 
            this.miAddItem.Text = "Add item";
            this.miAddItem.Click += new System.EventHandler(this.miAddItem_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "-";
            // 
            // miEditGroup
            // 
            this.miEditGroup.Text = "Edit group";
            this.miEditGroup.Click += new System.EventHandler(this.miEditGroup_Click);
            // 
            // miDeleteGroup
            // 
            this.miDeleteGroup.Text = "Delete group";
            this.miDeleteGroup.Click += new System.EventHandler(this.miDeleteGroup_Click);
            // 
            // cntxtMenuItems
            // 
            this.cntxtMenuItems.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem3,
            this.menuItem1,
            this.miEditItem,
            this.miDeleteItem});
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "Add new item";
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // miEditItem
            // 
            this.miEditItem.Text = "Edit item";
            this.miEditItem.Click += new System.EventHandler(this.miEditItem_Click);
            // 
            // miDeleteItem
            // 
            this.miDeleteItem.Text = "Delete item";
            this.miDeleteItem.Click += new System.EventHandler(this.miDeleteItem_Click);
            // 
            // TreeViewCTRL
            // 
            this.Controls.Add(this.tvwMain);
            this.Name = "TreeViewCTRL";
            this.Size = new System.Drawing.Size(128, 96);
            ((System.ComponentModel.ISupportInitialize)(this.tvwMain)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #region Properties

        /// <summary>
        /// Decides which profile set RefreshData loads; while it is null, RefreshData leaves the
        /// tree empty.
        /// </summary>
        private IValueObject _ownerType = null;

        /// <summary>
        /// When set, RefreshNode adds only items that have a key starting with "ANALYTICAL".
        /// HasItem does not apply this filter, so a group can still get a node when it holds only
        /// other items.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowHistoricalProfilesOnly { get; set; }
        
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IValueObject OwnerType
        {
            get { return _ownerType; }
            set { _ownerType = value; }
        }

        /// <summary>
        /// Defaults to true, which shows items regardless of their ValidFrom/ValidTo dates; false
        /// hides items that are not valid today.
        /// </summary>
        private bool _overrideDateTimeValidity = true;

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool OverrideDateTimeValidity
        {
            get { return _overrideDateTimeValidity; }
            set { _overrideDateTimeValidity = value; }
        }

        /// <summary>
        /// For an active item node this returns the parent node's group, because item nodes are
        /// only ever added under group nodes. The "none" placeholder has no Tag, so it yields null.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DynFldGroupVO.AccessListItem SelectedGroup
        {
            get
            {
                if (tvwMain.ActiveNode == null || tvwMain.ActiveNode.Tag == null)
                    return null;
                else
                {
                    if (tvwMain.ActiveNode.Tag is DynFldItemVO)
                        return tvwMain.ActiveNode.Parent.Tag as DynFldGroupVO.AccessListItem;
                    else if (tvwMain.ActiveNode.Tag is DynFldGroupVO.AccessListItem)
                        return tvwMain.ActiveNode.Tag as DynFldGroupVO.AccessListItem;
                    else
                        return null;
                }
            }
            set
            {
                // A null value is ignored and leaves the current selection as it is.
                if (value == null)
                    return;

                Infragistics.Win.UltraWinTree.UltraTreeNode node = tvwMain.GetNodeByKey(value.Id.ToString());

                // The node may not exist yet because children are created on expand. Expanding the
                // group's ancestor chain creates it, and the lookup is then retried.
                if (node == null)
                {
                    ExpandGroup(value);
                    node = tvwMain.GetNodeByKey(value.Id.ToString());
                }

                // If the group is still not found (for example, it was skipped as empty), the
                // selection stays unchanged.
                if (node != null)
                {
                    tvwMain.ActiveNode = node;
                    node.Selected = true;
                    node.Expanded = true;
                    node.BringIntoView(true);
                    tvwMain.Focus();
                }
            }
        }

        /// <summary>
        /// Keeps only selected nodes tagged with an item, so group nodes and the placeholder are
        /// dropped. Single selection limits the list to zero or one entry.
        /// </summary>
        public List<DynFldItemVO> SelectedItems
        {
            get
            {
                return tvwMain.SelectedNodes.Cast<Infragistics.Win.UltraWinTree.UltraTreeNode>().Where(node => node != null).Select(node => new {node, item = node.Tag as DynFldItemVO}).Where(a => a.item != null).Select(a => a.item).ToList();
            }
        } 

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DynFldItemVO SelectedItem
        {
            // Returns null when the active node is a group or the placeholder, since the "as" cast
            // fails for those Tags.
            get
            {
                if (tvwMain.ActiveNode == null || tvwMain.ActiveNode.Tag == null)
                    return null;
                else
                    return tvwMain.ActiveNode.Tag as DynFldItemVO;
            }	
            set
            {
                if (value == null)
                    return;

                Infragistics.Win.UltraWinTree.UltraTreeNode node = tvwMain.GetNodeByKey(value.Id.ToString());
                
                // Item nodes exist only after their group has been expanded, so the item's group
                // chain is expanded first and the lookup is repeated.
                if(node == null)
                {
                    ExpandGroup(value.Group);
                    node = tvwMain.GetNodeByKey(value.Id.ToString());
                }
                    
                if (node != null)
                {
                    tvwMain.ActiveNode = node;
                    node.Selected = true;
                    node.Expanded = true;
                    node.BringIntoView(true);
                    tvwMain.Focus();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the top level from scratch. Errors, including an unsupported owner type, are
        /// shown to the user and leave the tree cleared or partially filled.
        /// </summary>
        public void RefreshData()
        {
            List<DynFldGroupVO.AccessListItem> groups = null;
            try
            {
                tvwMain.Nodes.Clear();

                // PersonVO selects the person profiles and InstitutionVO selects the institution
                // profiles. Any other type throws, and the catch below reports it.
                if (_ownerType != null)
                {
                    if (_ownerType is PersonVO)
                    {
                        groups = DynFldGroupBO.GetBaseGroups(AppSession.Instance.PersonProfiles, OverrideDateTimeValidity);
                    }
                    else if (_ownerType is InstitutionVO)
                    {
                        groups = DynFldGroupBO.GetBaseGroups(AppSession.Instance.InstitutionProfiles, OverrideDateTimeValidity);
                    }
                    else
                        throw new System.ArgumentOutOfRangeException("OwnerType", _ownerType.GetType(), "Unknown owner type");

                }

                if (groups != null)
                {
                    // Only an empty list gets the "none" placeholder. If the list has groups but
                    // all of them are empty, no roots and no placeholder are added.
                    if (groups.Count == 0)
                    {
                        tvwMain.Nodes.Add("none", LocalizeKey("msgNoDataFound", "(no data found)"));
                    }
                    else
                    {
                        // GetGroupNode returns null for groups without items, so those are dropped
                        // before sorting. For example, with groups sorted 3, 1, 2 where the group
                        // sorted 1 is empty, the roots appear in the order 2, 3.
                        Infragistics.Win.UltraWinTree.UltraTreeNode[] nodes = groups
                            .Select(bg => new {bg, node = GetGroupNode(bg)})
                            .Where(a => a.node != null)
                            .OrderBy(a => a.bg.SortOrder)
                            .Select(a => a.node)
                            .ToArray();
                        tvwMain.Nodes.AddRange(nodes);
                    }
                }
                tvwMain.ExpandAll();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Recurses to the root before expanding this group, so each parent's children, including
        /// this group's node, are created before this group's key is looked up. If a key is not
        /// found at any level, that level is silently skipped.
        /// </summary>
        private void ExpandGroup(DynFldGroupVO pGroup)
        {
            try
            {
                // IMPORTANT: group has to be expanded from the root not the otherway around
                if (pGroup.ParentGroup != null)
                    ExpandGroup(pGroup.ParentGroup);
                
                Infragistics.Win.UltraWinTree.UltraTreeNode node = tvwMain.GetNodeByKey(pGroup.Id.ToString());
                if (node != null)
                    node.Expanded = true;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Recursively checks whether a group or any of its subgroups holds at least one item,
        /// without creating nodes. Unless OverrideDateTimeValidity is set, only items valid today
        /// (inclusive bounds) count. A null Items or SubGroups list counts as empty.
        /// </summary>
        private bool HasItem(DynFldGroupVO.AccessListItem group)
        {
            // IMPORTANT: simulate lazy loading behaviour
            IEnumerable<DynFldItemVO> items = OverrideDateTimeValidity ? group.Items : group.Items?.IsDateValidInclusive(_ => DateTime.Today, i => i.ValidFrom, i => i.ValidTo);

            if (items?.Any() == true)
                return true;
            
            if (group.SubGroups == null)
                return false;
            
            return group.SubGroups.Any(HasItem);
        }

        /// <summary>
        /// Builds a detached node for a group with at least one item somewhere below it; an empty
        /// group yields null, and callers skip it. Children are not added here; RefreshNode creates
        /// them on expand.
        /// </summary>
        private Infragistics.Win.UltraWinTree.UltraTreeNode GetGroupNode(DynFldGroupVO.AccessListItem pGroup)
        {
            if (HasItem(pGroup) == false)
            {
                Log.Debug("Skipping group because is empty: '{0}'", pGroup.Caption);
                return null;
            }
            Log.Debug("Creating group node: '{0}'", pGroup.Caption);
            
            try
            {
                Infragistics.Win.UltraWinTree.UltraTreeNode node = new Infragistics.Win.UltraWinTree.UltraTreeNode();

                node.Text = pGroup.Caption;
                node.Key = pGroup.Id.ToString();
                node.Tag = pGroup;
                // The node starts with no children, so this shows the expander based on a check
                // made at display time rather than on the current child count.
                node.Override.ShowExpansionIndicator = Infragistics.Win.UltraWinTree.ShowExpansionIndicator.CheckOnDisplay;
                
                // add the temporary icons
                node.Override.NodeAppearance.Image = GetImage(pGroup.Format.Icon, (pGroup.Right.HasRight(RightVO.Rights.Write) ? 4 : 2));
                node.Override.ExpandedNodeAppearance.Image = GetImage(pGroup.Format.Icon, (pGroup.Right.HasRight(RightVO.Rights.Write) ? 5 : 3));

                if (pGroup.Format.Bold)
                    node.Override.NodeAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                if (pGroup.Format.Italic)
                    node.Override.NodeAppearance.FontData.Italic = Infragistics.Win.DefaultableBoolean.True;
                if (pGroup.Format.Underline)
                    node.Override.NodeAppearance.FontData.Underline = Infragistics.Win.DefaultableBoolean.True;

                // The difference is added to the point size currently held by the node's own
                // appearance, so a negative value makes the font smaller.
                if (pGroup.Format.FontSizeDifference != 0)
                    node.Override.NodeAppearance.FontData.SizeInPoints = node.Override.NodeAppearance.FontData.SizeInPoints + pGroup.Format.FontSizeDifference;

                // Color.Empty means no custom color, so the tree's default colors stay in effect.
                if (!pGroup.Format.ForeColor.Equals(Color.Empty))
                    node.Override.NodeAppearance.ForeColor = pGroup.Format.ForeColor;

                if (!pGroup.Format.BackColor.Equals(Color.Empty))
                    node.Override.NodeAppearance.BackColor = pGroup.Format.BackColor;
                
                return node;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns null for an item outside its inclusive validity range, unless
        /// OverrideDateTimeValidity is set. For example, an item with ValidFrom equal to today, or
        /// ValidTo equal to today, still gets a node.
        /// </summary>
        private Infragistics.Win.UltraWinTree.UltraTreeNode GetItemNode(DynFldItemVO pItem)
        {
            if (!OverrideDateTimeValidity && (pItem.ValidFrom > DateTime.Today || pItem.ValidTo < DateTime.Today))
                return null;
            
            try
            {
                Infragistics.Win.UltraWinTree.UltraTreeNode node = new Infragistics.Win.UltraWinTree.UltraTreeNode();

                node.Text = pItem.Caption;
                node.Key = pItem.Id.ToString();
                node.Tag = pItem;

                // The icon is chosen by the parent group's Write right: 7 if writable, 6
                // otherwise. If Group is not an AccessListItem, the cast throws and the catch
                // returns null, so no node is created for the item.
                node.Override.NodeAppearance.Image = GetImage(pItem.Format.Icon, ((DynFldGroupVO.AccessListItem)pItem.Group).Right.HasRight(RightVO.Rights.Write) ? 7 : 6);

                if (pItem.Format.Bold)
                    node.Override.NodeAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                if (pItem.Format.Italic)
                    node.Override.NodeAppearance.FontData.Italic = Infragistics.Win.DefaultableBoolean.True;
                if (pItem.Format.Underline)
                    node.Override.NodeAppearance.FontData.Underline = Infragistics.Win.DefaultableBoolean.True;

                if (pItem.Format.FontSizeDifference != 0)
                    node.Override.NodeAppearance.FontData.SizeInPoints = node.Override.NodeAppearance.FontData.SizeInPoints + pItem.Format.FontSizeDifference;

                if (!pItem.Format.ForeColor.Equals(Color.Empty))
                    node.Override.NodeAppearance.ForeColor = pItem.Format.ForeColor;

                if (!pItem.Format.BackColor.Equals(Color.Empty))
                    node.Override.NodeAppearance.BackColor = pItem.Format.BackColor;
                
                return node;
            }
            catch(Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return null;
            }
        }

        /// <summary>
        /// Always returns a 16x16 image. Null bytes select the image-list entry at pIconIndex.
        /// Otherwise the bytes are decoded and scaled onto a blank 16x16 bitmap.
        /// </summary>
        private Bitmap GetImage(byte[] pImage, int pIconIndex)
        {
            Bitmap retImage = new Bitmap(16, 16);
            Graphics retGrapichs;
            Bitmap tempImage;

            try
            {
                if (pImage == null)
                {
                    retImage = (Bitmap)imgList.Images[pIconIndex];
                }
                else
                {
                    // If the bytes cannot be decoded, the error is swallowed and the blank,
                    // transparent 16x16 bitmap is returned instead of the fallback icon.
                    try
                    {
                        tempImage = new Bitmap(new System.IO.MemoryStream(pImage));
                        using (retGrapichs = Graphics.FromImage(retImage))
                        {
                            retGrapichs.DrawImage(tempImage, 0, 0, 16, 16);
                        }
                    }
                    catch
                    {}
                }

                return retImage;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return retImage;
            }
        }

        /// <summary>
        /// Fills a group node's children: subgroups first, then items. Unless pForceRefresh is set,
        /// a node that already has children is left alone, which makes repeated expands cheap.
        /// </summary>
        private void RefreshNode(Infragistics.Win.UltraWinTree.UltraTreeNode pNode, bool pForceRefresh)
        {
            try
            {
                // Nodes without a Tag, such as the "none" placeholder, never get children.
                if (pNode.Tag == null || (pForceRefresh == false && pNode.Nodes.Count > 0))
                    return;

                pNode.Nodes.Clear();

                DynFldGroupVO.AccessListItem group = pNode.Tag as DynFldGroupVO.AccessListItem;
                // Item nodes carry a DynFldItemVO Tag, so they stop here after being cleared.
                if (group == null) 
                    return;

                if (group.SubGroups != null && group.SubGroups.Count > 0)
                {
                    foreach (DynFldGroupVO.AccessListItem g in group.SubGroups)
                    {
                        // Keys are Ids, so an existing node for this subgroup anywhere in the tree
                        // is moved under pNode with Reposition rather than duplicated.
                        Infragistics.Win.UltraWinTree.UltraTreeNode subGroupNode = tvwMain.GetNodeByKey(g.Id.ToString());

                        // We refresh the node only if it is not present
                        if (subGroupNode == null)
                        {
                            Infragistics.Win.UltraWinTree.UltraTreeNode node = GetGroupNode(g);

                            // Subgroups with no items anywhere below them get no node.
                            if(node != null)
                                pNode.Nodes.Add(node);
                        }
                        else
                            subGroupNode.Reposition(pNode.Nodes);
                    }
                }
                if (group.Items != null && group.Items.Count > 0)
                {
                    foreach (DynFldItemVO item in group.Items)
                    {
                        // With the historical filter on, for example, an item whose keys are
                        // "ANALYTICAL_X" and "Y" is kept, while one with only "Y" is skipped.
                        if (ShowHistoricalProfilesOnly)
                            if (!item.Keys.Any(k => k.StartsWith("ANALYTICAL")))
                                continue;
                        
                        Infragistics.Win.UltraWinTree.UltraTreeNode itemNode = tvwMain.GetNodeByKey(item.Id.ToString());

                        // We refresh the node only if it is not present
                        if (itemNode == null)
                        {
                            // GetItemNode returns null for items outside today's validity when
                            // dates are enforced, so those items are not added.
                            itemNode = GetItemNode(item);
                            if(itemNode != null)
                                pNode.Nodes.Add(itemNode);
                        }
                        else
                            itemNode.Reposition(pNode.Nodes);
                    }
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        #endregion

        #region Event handlers
        
        /// <summary>
        /// Fills children on demand just before a node opens; an already filled node is not
        /// rebuilt.
        /// </summary>
        private void tvwMain_BeforeExpand(object sender, Infragistics.Win.UltraWinTree.CancelableNodeEventArgs e)
        {
            RefreshNode(e.TreeNode, false);
        }

        /// <summary>
        /// An item selection takes priority; a group is reported only when the active node is not
        /// an item. Nothing is raised for the placeholder.
        /// </summary>
        private void tvwMain_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            try
            {
                if (SelectedItem != null)
                    OnAfterSelect(new AfterSelectEventArgs(SelectedItem));
                else if (SelectedGroup != null)
                    OnAfterSelect(new AfterSelectEventArgs(SelectedGroup));
                
                // After the first selection the tree has no context menu, so right-clicking no
                // longer offers "Add group".
                this.tvwMain.ContextMenuStrip = null;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        #region Base context menu

        private void menuItem7_Click(object sender, EventArgs e)
        {
            OnActionRequest(new ActionRequestEventArgs(RequestedActions.AddBaseGroup));
        }

        #endregion

        #region Group context menu

        private void miAddSubgroup_Click(object sender, EventArgs e)
        {
            OnActionRequest(new ActionRequestEventArgs(RequestedActions.AddSubGroup));
        }

        private void miAddItem_Click(object sender, EventArgs e)
        {
            OnActionRequest(new ActionRequestEventArgs(RequestedActions.AddItem));
        }

        private void miEditGroup_Click(object sender, EventArgs e)
        {
            OnActionRequest(new ActionRequestEventArgs(RequestedActions.EditGroup));
        }

        private void miDeleteGroup_Click(object sender, EventArgs e)
        {
            OnActionRequest(new ActionRequestEventArgs(RequestedActions.DeleteGroup));
        }

        #endregion

        #region Item context menu

        /// <summary>
        /// Raises the same AddItem action as the group menu's "Add item"; the host works out the
        /// target group through SelectedGroup, which maps an item to its parent group.
        /// </summary>
        private void menuItem3_Click(object sender, EventArgs e)
        {

            OnActionRequest(new ActionRequestEventArgs(RequestedActions.AddItem));
        }

        private void miEditItem_Click(object sender, EventArgs e)
        {
            OnActionRequest(new ActionRequestEventArgs(RequestedActions.EditItem));
        }

        private void miDeleteItem_Click(object sender, EventArgs e)
        {
            OnActionRequest(new ActionRequestEventArgs(RequestedActions.DeleteItem));
        }

        #endregion

        /// <summary>
        /// Raised whatever node is under the cursor, including none; the host must check
        /// SelectedItem or SelectedGroup.
        /// </summary>
        private void tvwMain_DoubleClick(object sender, EventArgs e)
        {
            OnActionRequest(new ActionRequestEventArgs(RequestedActions.DoubleClick));
        }

        #endregion
        
    }
}
