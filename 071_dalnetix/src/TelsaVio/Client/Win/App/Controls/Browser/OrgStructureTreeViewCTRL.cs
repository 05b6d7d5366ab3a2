/*
 * Shows an organisation hierarchy in an UltraTree, with a user-search combobox and two checkboxes
 * that control whether inactive units and users are shown. The constructor only loads
 * AvailableUsers and the image list. The tree itself appears when a caller invokes refreshData,
 * which builds every unit eagerly and fills RepValueListItems as user nodes are made. User nodes,
 * and the Institutions and Persons folders below them, get a "LOAD" placeholder child; expanding
 * such a node calls loadNodeChildren, which swaps the placeholder for real children. Selecting a
 * node raises OnSelectionChangedMessageHandler with the node's Tag as an IValueObject, and
 * toggling either checkbox rebuilds the whole tree.
 */
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using StaticLists = TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.SearchObjects;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.App.Controls.Browser
{
    public class OrgStructureTreeViewCTRL : AppBaseUserControl {
        /// <summary>
        /// Loaded once when the class is first used and shared by every instance; these are
        /// attached as LeftImages directly rather than as indexes into the tree's ImageList.
        /// </summary>
        private static System.Drawing.Image InstitutionImage = ImageListFRM.Instance.ilstGetImageFromName("Node_institution.png");
        private static System.Drawing.Image PersonImage = ImageListFRM.Instance.ilstGetImageFromName("Node_person.png");
        private static System.Drawing.Image AreaImage = ImageListFRM.Instance.ilstGetImageFromName("Node_rep_folder.png");
        private static System.Drawing.Image WaitingImage = ImageListFRM.Instance.ilstGetImageFromName("Node_waiting.png");
        private static System.Drawing.Image RepImage = ImageListFRM.Instance.ilstGetImageFromName("Node_rep.png");
        private static System.Drawing.Image AMImage = ImageListFRM.Instance.ilstGetImageFromName("Node_rep_AM.png");
        private static System.Drawing.Image DMImage = ImageListFRM.Instance.ilstGetImageFromName("Node_rep_DM.png");
        private static System.Drawing.Image AssistantImage = ImageListFRM.Instance.ilstGetImageFromName("Node_rep_asist.png");
        private static System.Drawing.Image PharmacyImage = ImageListFRM.Instance.ilstGetImageFromName("Node_pharmacy.png");
        private static System.Drawing.Image HospitalImage = ImageListFRM.Instance.ilstGetImageFromName("Node_hospital.png");
        private static System.Drawing.Image InstOtherImage = ImageListFRM.Instance.ilstGetImageFromName("Node_institutions_other.png");
        private static System.Drawing.Image DoctorImage = ImageListFRM.Instance.ilstGetImageFromName("Node_doctor.png");
        private static System.Drawing.Image PersonOtherImage = ImageListFRM.Instance.ilstGetImageFromName("Node_person_other.png");

        private UltraTree treeMain;
        private ImageList ilstTree;
        private IContainer components;
        private TableLayoutPanel tlpBottom;
        private UltraCheckEditor chkShowInactiveOrgUnits;
        private UltraCheckEditor chkShowInactiveUsers;
        private UltraComboEditor cmbFindUser;

        //used to fill data in here when using in combobox
        private List<ValueListItem> RepValueListItems { get; set; }


        /// <summary>
        /// Read live from the checkbox each time, so the state at the moment of a rebuild or a lazy
        /// load decides which users are fetched and kept.
        /// </summary>
        public bool ShowInactiveUsers {
            get {
                return chkShowInactiveUsers.Checked;
            }
        }

        /// <summary>
        /// Read live as well; listChildrenOrgUnits passes it to the lookup and also filters on it
        /// itself.
        /// </summary>
        public bool ShowInactiveOrgUnits {
            get {
                return chkShowInactiveOrgUnits.Checked;
            }
        }



        /// <summary>
        /// Hidden from designer serialization; filled in InitializeComponents and used by
        /// loadUsersForOrgUnit to drop every linked person who is not in this list.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<UserVO> AvailableUsers { get; set; }

        /// <summary>
        /// Nodes of the units that the session user is linked to, in depth-first build order;
        /// refreshData scrolls the first one into view.
        /// </summary>
        private List<UltraTreeNode> myOrgNodes = new List<UltraTreeNode>();
        /// <summary>
        /// The designer controls must exist first, because initializeTree assigns an image list to
        /// treeMain.
        /// </summary>
        public OrgStructureTreeViewCTRL() {
            InitializeComponent();
            InitializeComponents();
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OrgStructureTreeViewCTRL));
            treeMain = new UltraTree();
            ilstTree = new ImageList(components);
            tlpBottom = new TableLayoutPanel();
            chkShowInactiveOrgUnits = new UltraCheckEditor();
            chkShowInactiveUsers = new UltraCheckEditor();
            cmbFindUser = new UltraComboEditor();
            ((ISupportInitialize)treeMain).BeginInit();
            tlpBottom.SuspendLayout();
            ((ISupportInitialize)cmbFindUser).BeginInit();
            SuspendLayout();
            // 
            // treeMain
            // 
            treeMain.Dock = DockStyle.Fill;
            treeMain.HideSelection = false;
            treeMain.Location = new System.Drawing.Point(0, 0);
            treeMain.Name = "treeMain";
            treeMain.Size = new System.Drawing.Size(200, 188);
            treeMain.TabIndex = 0;
            treeMain.UseFlatMode = DefaultableBoolean.True;
            treeMain.AfterSelect += new AfterNodeSelectEventHandler(treeMain_AfterSelect);
            treeMain.BeforeExpand += new BeforeNodeChangedEventHandler(treeMain_BeforeExpand);
            // 
            // ilstTree
            // 
            ilstTree.ImageStream = (ImageListStreamer)resources.GetObject("ilstTree.ImageStream");
            ilstTree.TransparentColor = System.Drawing.Color.Transparent;
            ilstTree.Images.SetKeyName(0, "");
            ilstTree.Images.SetKeyName(1, "");
            ilstTree.Images.SetKeyName(2, "");
            ilstTree.Images.SetKeyName(3, "");
            ilstTree.Images.SetKeyName(4, "");
            ilstTree.Images.SetKeyName(5, "");
            ilstTree.Images.SetKeyName(6, "");
            ilstTree.Images.SetKeyName(7, "");
            ilstTree.Images.SetKeyName(8, "");
            ilstTree.Images.SetKeyName(9, "");
            ilstTree.Images.SetKeyName(10, "");
            ilstTree.Images.SetKeyName(11, "");
            ilstTree.Images.SetKeyName(12, "");
            // 
            // tlpBottom
            // 
            tlpBottom.AutoSize = true;
            tlpBottom.BackgroundImageLayout = ImageLayout.Stretch;
            tlpBottom.ColumnCount = 1;
            tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpBottom.Controls.Add(chkShowInactiveOrgUnits, 0, 1);
            tlpBottom.Controls.Add(chkShowInactiveUsers, 0, 2);
            tlpBottom.Controls.Add(cmbFindUser, 0, 0);
            tlpBottom.Dock = DockStyle.Bottom;
            tlpBottom.Location = new System.Drawing.Point(0, 188);
            tlpBottom.Name = "tlpBottom";
            tlpBottom.RowCount = 3;
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            tlpBottom.Size = new System.Drawing.Size(200, 87);
            tlpBottom.TabIndex = 1;
            // 
            // chkShowInactiveOrgUnits
            // 
            chkShowInactiveOrgUnits.Dock = DockStyle.Fill;
            chkShowInactiveOrgUnits.Location = new System.Drawing.Point(3, 32);
            chkShowInactiveOrgUnits.Name = "chkShowInactiveOrgUnits";
            chkShowInactiveOrgUnits.Size = new System.Drawing.Size(194, 23);
            chkShowInactiveOrgUnits.TabIndex = 6;
            chkShowInactiveOrgUnits.Text = "Show inactive organisation units";
            chkShowInactiveOrgUnits.CheckedChanged += new EventHandler(chkShowInactiveOrgUnits_CheckedChanged);
            // 
            // chkShowInactiveUsers
            // 
            chkShowInactiveUsers.Dock = DockStyle.Fill;
            chkShowInactiveUsers.Location = new System.Drawing.Point(3, 61);
            chkShowInactiveUsers.Name = "chkShowInactiveUsers";
            chkShowInactiveUsers.Size = new System.Drawing.Size(194, 23);
            chkShowInactiveUsers.TabIndex = 5;
            chkShowInactiveUsers.Text = "Show inactive users";
            chkShowInactiveUsers.CheckedChanged += new EventHandler(chkShowInactiveUsers_CheckedChanged);
            // 
            // cmbFindUser
            // 
            cmbFindUser.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.SuggestAppend;
            cmbFindUser.Dock = DockStyle.Fill;
            cmbFindUser.Location = new System.Drawing.Point(3, 3);
            cmbFindUser.Name = "cmbFindUser";
            cmbFindUser.Size = new System.Drawing.Size(194, 21);
            cmbFindUser.TabIndex = 8;
            cmbFindUser.SelectionChanged += new EventHandler(cmbFindUser_SelectionChanged);
            // 
            // OrgStructureTreeViewCTRL
            // 
            Controls.Add(treeMain);
            Controls.Add(tlpBottom);
            Name = "OrgStructureTreeViewCTRL";
            Size = new System.Drawing.Size(200, 275);
            ((ISupportInitialize)treeMain).EndInit();
            tlpBottom.ResumeLayout(false);
            tlpBottom.PerformLayout();
            ((ISupportInitialize)cmbFindUser).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Returns early in the designer so that no session or data lookups run there. It does not
        /// build the tree; refreshData must still be called.
        /// </summary>
        private void InitializeComponents() {
            if(IsDesignMode)
                return;

            // The users come from the session user's roles that are WinClient, OrgStructure and
            // View roles, together with the session user's values.
            AvailableUsers = welvolor.dalnetix.Core.Objects.DataOwnersBO.ListDataOwnerUsersForRole(
                AppSession.Instance.DataOwnerUser.Roles
                    .Where(p => p.Definition.ApplicationType == welvolor.dalnetix.Core.Values.ApplicationType.WinClient
                        && p.Definition.SectionType == welvolor.dalnetix.Core.Values.SectionType.OrgStructure
                        && p.Definition.ActionType == welvolor.dalnetix.Core.Values.ActionType.View)
                    .ToList(),
                AppSession.Instance.DataOwnerUser.Values);
            initializeTree();
            WinFormStyleHelper.Instance.LoadResources(this);
        }

        /// <summary>
        /// BeginUpdate and EndUpdate suspend painting during the rebuild. RepValueListItems is
        /// replaced before any user node is made, because loadUsersForOrgUnit appends to it.
        /// myOrgNodes is cleared so it only refers to nodes of the new tree.
        /// </summary>
        public void refreshData() {
            treeMain.BeginUpdate();

            RepValueListItems = new List<ValueListItem>();

            myOrgNodes.Clear();
            treeMain.Nodes.Clear();

            foreach(OrgUnitVO bvo in StaticLists.OrgUnitSL.Instance.Organizations) {
                // Keys are fresh Guids, so they are unique but carry no data; the unit itself
                // travels in Tag.
                UltraTreeNode new_node = new UltraTreeNode(Guid.NewGuid().ToString(), bvo.OrgUnitName);
                new_node.Tag = bvo;
                treeMain.Nodes.Add(new_node);
                // Expansion is matched by unit name, so units with equal names share one setting.
                // listChildrenOrgUnits then sets this root node to expanded as its first step.
                new_node.Expanded = !AppSession.Instance.SystemInfo.Values.OrgStruct_UnExpanded_nodes.Contains(bvo.OrgUnitName);
                listChildrenOrgUnits(bvo, new_node, true);
            }

            // Scrolls to the first linked unit found in the depth-first walk.
            if(myOrgNodes.Count > 0)
                myOrgNodes[0].BringIntoView(true);

            // Items are sorted by display text with the culture-aware string comparison, so "Adams
            // Ann (aadams)" comes before "Brown Bo (bbrown)".
            RepValueListItems.Sort((p1, p2) => p1.DisplayText.CompareTo(p2.DisplayText));

            // Bound after sorting, so the combobox lists users in that order; each item's Tag is
            // its tree node.
            cmbFindUser.DataSource = RepValueListItems;
            
            treeMain.EndUpdate();
        }
        /// <summary>
        /// Adds the children of pParent under pParentNode. Every shown call passes pRecursive as
        /// true, so the whole hierarchy is built depth-first at once. For nested units, the name
        /// check at the end of the loop runs after this method's Expanded = true, so the name check
        /// is the setting that stays.
        /// </summary>
        private void listChildrenOrgUnits(OrgUnitVO pParent, UltraTreeNode pParentNode, bool pRecursive) {
            pParentNode.Expanded = true;

            var hosm_units = new OrgUnitBO(pParent).getChildOrgUnits(ShowInactiveOrgUnits);

            foreach(OrgUnitVO bevo in hosm_units) {
                // Units flagged "D" are always skipped. Units that are not valid today are skipped
                // only while inactive units are hidden; when they are shown, they are greyed out
                // below.
                if(bevo.Flag == "D" || (!ShowInactiveOrgUnits && !bevo.IsValidInclusive(DateTime.Now.Date)))
                    continue;

                UltraTreeNode new_node = new UltraTreeNode(Guid.NewGuid().ToString(), bevo.OrgUnitName);
                if(!bevo.IsValidInclusive(DateTime.Now.Date)) {
                    new_node.Override.NodeAppearance.ForeColor = System.Drawing.Color.Gray;
                }
                new_node.Tag = bevo;
                pParentNode.Nodes.Add(new_node);

                // The new node has no children yet, so no placeholder is removed. For an OTHER_3
                // unit this adds its users right away instead of on expansion.
                loadNodeChildren(new_node);

                // Sub-units are added before the Representatives folder, so that folder appears
                // after them.
                if(pRecursive) {
                    listChildrenOrgUnits(bevo, new_node, true);
                }
                // OTHER_4 units get a "KEY_REPS" folder that is filled immediately, without a
                // placeholder.
                if(bevo.Type.Equals(OrgUnitVO.OrgUnitType.OTHER_4)) {//REPRESENTATIVES
                    UltraTreeNode user_node = new UltraTreeNode(Guid.NewGuid().ToString(), LocalizeKey("nodeReps", "Representatives"));
                    user_node.Tag = "KEY_REPS";
                    user_node.LeftImages.Add(AreaImage);
                    new_node.Nodes.Add(user_node);
                    loadUsersForOrgUnit(bevo, user_node);
                }

                // The unit is added once for each of the session user's links that points to it,
                // so one node can appear in myOrgNodes more than once.
                foreach(BEOrgUnitVO bou in AppSession.Instance.DataOwnerUser.getOrgUnits()) {
                    if(bou.OrgUnit != null && bou.OrgUnit.Id == bevo.Id) {
                        myOrgNodes.Add(new_node);
                    }
                }
                new_node.Expanded = !AppSession.Instance.SystemInfo.Values.OrgStruct_UnExpanded_nodes.Contains(bevo.OrgUnitName);
            }
        }
        /// <summary>
        /// The Tag becomes "KEY_" plus pKey, for example "KEY_INSTITUTIONS", which is the string
        /// loadNodeChildren branches on. The placeholder gives the folder an expander and triggers
        /// the load on first expansion.
        /// </summary>
        private void addFolderNode(UltraTreeNode pParentNode, Guid pId, string pName, string pKey, System.Drawing.Image pImage) {
            UltraTreeNode new_node = new UltraTreeNode(pId.ToString(), pName);
            new_node.Tag = "KEY_" + pKey;
            new_node.LeftImages.Add(pImage);

            pParentNode.Nodes.Add(new_node);

            addLoadingNode(new_node);
        }
        /// <summary>
        /// Returns the node so the caller can change its text or image. A negative pImage adds no
        /// index image; the shown callers pass -1 and add an Image afterwards.
        /// </summary>
        private UltraTreeNode addValueNode(UltraTreeNode pParentNode, IValueObject pValueObject, int pImage) {
            UltraTreeNode new_node = new UltraTreeNode(Guid.NewGuid().ToString(), pValueObject.DisplayName);
            new_node.Tag = pValueObject;
            if(pImage >= 0)
                new_node.LeftImages.Add(pImage);

            pParentNode.Nodes.Add(new_node);
            return new_node;
        }
        /// <summary>
        /// The "LOAD" Tag is the marker that nodeRequiresLoad looks for.
        /// </summary>
        private void addLoadingNode(UltraTreeNode pParentNode) {
            UltraTreeNode load_node = new UltraTreeNode(Guid.NewGuid().ToString(), LocalizeKey("nodeLoading", "(loading...)"));
            load_node.Tag = "LOAD";
            load_node.LeftImages.Add(WaitingImage);
            pParentNode.Nodes.Add(load_node);
        }
        private void initializeTree() {
            treeMain.ImageList=ImageListFRM.Instance.CommonImageListSmall;
        }
        /// <summary>
        /// True only when the single child is the placeholder, so a node that already holds real
        /// children is never loaded twice.
        /// </summary>
        private bool nodeRequiresLoad(UltraTreeNode pNode) {
            if(pNode.Nodes.Count == 1) {
                if(pNode.Nodes[0].Tag.ToString().Equals("LOAD"))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Adds one node per person linked to the unit. Each person's user is fetched with details,
        /// using the deactivated lookup while inactive users are shown. Every user node also
        /// becomes a combobox item.
        /// </summary>
        private void loadUsersForOrgUnit(OrgUnitVO pOrgUnitVO, UltraTreeNode pNode) {
            OrgUnitBO user = new OrgUnitBO(pOrgUnitVO);
            List<BEOrgUnitVO> managers = user.getRelatedItemsList(ShowInactiveUsers);

            // Keeps only persons in AvailableUsers, drops those hidden for the WinClient
            // structure, then orders the rest by SortName.
            managers.RemoveAll(p => !AvailableUsers.Any(av => av.Person.Id == p.Person.Id));
            managers.RemoveAll(p => p.HideInWinClientOrgStructure == true);
            managers.Sort((p1, p2) => p1.Person.SortName.CompareTo(p2.Person.SortName));

            foreach(BEOrgUnitVO bevo in managers) {
                UserBO user_bo = new UserBO();
                if(ShowInactiveUsers) {
                    user_bo.findDeactivatedWithDetailsByPerson(bevo.Person);
                }
                else {
                    user_bo.findWithDetails(bevo.Person);
                }
                // Skipped when the link, the user or the person carries flag "D".
                if(bevo.Flag.Equals("D") || user_bo.Values.Flag.Equals("D") || bevo.Person.Flag.Equals("D"))
                    continue;

                PersonTypeVO ptvo = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<PersonTypeVO>.Instance.GetItemById(bevo.Person.Type.Id);

                UltraTreeNode node = new UltraTreeNode(Guid.NewGuid().ToString(), bevo.Person.SortName + " (" + ptvo.DisplayName + ")");
                // The node carries the UserVO, so selecting it reports a user and expanding it
                // loads the user's geo units.
                node.Tag = user_bo.Values;
                // The checks run in this order, so a type that is both an area manager and a
                // district manager gets the area-manager image.
                if(ptvo.IsAreaManager || ptvo.IsBUManager) {
                    node.LeftImages.Add(AMImage);
                }
                else if(ptvo.IsDistrictManager) {
                    node.LeftImages.Add(DMImage);
                }
                else if(ptvo.IsAssistent) {
                    node.LeftImages.Add(AssistantImage);
                }
                else {
                    node.LeftImages.Add(RepImage);
                }

                // Greyed out when the link, the person or the user is not valid today.
                if(!bevo.IsValidInclusive(DateTime.Now.Date) || !user_bo.Values.Person.IsValidInclusive(DateTime.Now.Date) || !user_bo.Values.IsValidInclusive(DateTime.Now.Date)) {
                    node.Override.NodeAppearance.ForeColor = System.Drawing.Color.Gray;
                }

                pNode.Nodes.Add(node);
                addLoadingNode(node);
                // DataValue is the person and Tag is the tree node; cmbFindUser_SelectionChanged
                // and getUserNode read that Tag.
                var valueListItem = new ValueListItem(bevo.Person,bevo.Person.SortName + " (" + user_bo.Values.LoginName + ")");
                valueListItem.Tag = node;
                RepValueListItems.Add(valueListItem);
            }
        }

        public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

        /// <summary>
        /// Raised from treeMain_AfterSelect.
        /// </summary>
        public event SelectionChangedEventHandler OnSelectionChangedMessageHandler;
        protected void OnSelectionChanged(SelectionChangedEventArgs e) {
            if(OnSelectionChangedMessageHandler != null) {
                OnSelectionChangedMessageHandler(this, e);
            }
        }
        /// <summary>
        /// SelectedObject is null for untagged nodes and for "KEY_" folders.
        /// </summary>
        public class SelectionChangedEventArgs: EventArgs {
            public IValueObject SelectedObject;
            public SelectionChangedEventArgs(IValueObject pSelObj) {
                SelectedObject = pSelObj;
            }
        }
        /// <summary>
        /// Chooses children by the node's Tag, after first removing the placeholder so it does not
        /// stay beside real children. The OrgUnitVO and UserVO checks compare exact types, so
        /// subclasses do not match.
        /// </summary>
        private void loadNodeChildren(UltraTreeNode pNode) {
            
            Object tag_obj = pNode.Tag;

            if(nodeRequiresLoad(pNode)) {
                pNode.Nodes.Remove(pNode.Nodes[0]);
            }

            if(tag_obj.GetType() == typeof(OrgUnitVO)) {
                if(((OrgUnitVO)tag_obj).Type.Equals(OrgUnitVO.OrgUnitType.OTHER_3)) {
                    loadUsersForOrgUnit(((OrgUnitVO)tag_obj), pNode);
                }
            }
            // A KEY_REPS folder sits directly under its unit node, so the parent's Tag is the
            // unit.
            if(tag_obj.ToString().Equals("KEY_REPS")) {
                loadUsersForOrgUnit((OrgUnitVO)(pNode.Parent.Tag), pNode);
            }

            else if(tag_obj.ToString().Equals("KEY_INSTITUTIONS")) {
                // The parent is a geo node made in the UserVO branch below. The search result's
                // first table is ordered by print name through the DataView.
                GeoUnitVO gv = (GeoUnitVO)(pNode.Parent.Tag);
                InstitutionSearchVO search_value = new InstitutionSearchVO();
                search_value.Districts.Add(gv);

                DataView dw = new DataView(InstitutionBO.search(search_value).Tables[0]);
                dw.Sort = "INSTITUTION_PRINTNAME";

                for(int i = 0; i < dw.Count; i++) {
                    DataRowView rowview = dw[i];

                    // Only the Id and the print name are filled, and this partial object becomes
                    // the node's Tag.
                    InstitutionVO ivo = new InstitutionVO((Guid)rowview["INSTITUTION_ID"]);
                    ivo.PrintName = rowview["INSTITUTION_PRINTNAME"].ToString();

                    UltraTreeNode new_node = addValueNode(pNode, ivo, -1);
                    new_node.Text = ivo.DisplayName;

                    string type_key = rowview["INSTITUTION_TYPEKEY"].ToString();
                    if(type_key.Equals("LEK") || type_key.Equals("LEN") || type_key.Equals("LEP")) {
                        new_node.LeftImages.Add(PharmacyImage);
                    }
                    else if(type_key.Equals("NEM") || type_key.Equals("POL")) {
                        new_node.LeftImages.Add(HospitalImage);
                    }
                    else
                        new_node.LeftImages.Add(InstOtherImage);
                }
            }
            else if(tag_obj.ToString().Equals("KEY_PERSONS")) {
                GeoUnitVO gv = (GeoUnitVO)(pNode.Parent.Tag);
                PersonSearchWinClientVO search_value = new PersonSearchWinClientVO();
                search_value.Districts.Add(gv);

                DataView dw = new DataView(PersonBO.search(search_value).Tables[0]);
                dw.Sort = "PERSON_SORTNAME";

                for(int i = 0; i < dw.Count; i++) {
                    DataRowView rowview = dw[i];

                    PersonVO pers = new PersonVO((Guid)rowview["PERSON_ID"]);
                    // Marked as overridden before PrintName is set from the sort name; the node
                    // text is then taken from DisplayName.
                    pers.IsPrintNameOverriden = true;
                    pers.PrintName = rowview["PERSON_SORTNAME"].ToString();
                    UltraTreeNode new_node = addValueNode(pNode, pers, -1);
                    new_node.Text = pers.DisplayName;

                    if(rowview["PERSON_TYPEKEY"].ToString().Equals("DOCTOR")) {
                        new_node.LeftImages.Add(DoctorImage);
                    }
                    else
                        new_node.LeftImages.Add(PersonOtherImage);
                }
            }

            else if(tag_obj.GetType().Equals(typeof(UserVO))) {
                // The user's geo links are sorted by the given comparer, and only PMZ units become
                // nodes, labelled "name (IdNo1)". Their two folders each get a placeholder, so
                // searches run only when a folder is expanded.
                ArrayList geos = GeoUnitBO.getListForRelatedItem(((UserVO)(tag_obj)).Person.Id);
                geos.Sort(new GeoUnitVO.BEGeoUnitSortComparer());

                foreach(object beo in geos) {
                    GeoUnitVO geo = ((BEGeoUnitVO)beo).GeoUnit;
                    if(geo.Type.Equals(GeoUnitVO.GeoUnitType.PMZ)) {
                        UltraTreeNode new_node = new UltraTreeNode();
                        new_node.Text = geo.GeoUnitName + " (" + geo.IdNo1 + ")";
                        new_node.Tag = geo;
                        pNode.Nodes.Add(new_node);
                        addFolderNode(new_node, Guid.NewGuid(), LocalizeKey("nodeInsts", "Institutions"), "INSTITUTIONS", InstitutionImage);
                        addFolderNode(new_node, Guid.NewGuid(), LocalizeKey("nodePers", "Persons"), "PERSONS", PersonImage);
                    }
                }
            }
        }

        #region from windows and other forms;
        /// <summary>
        /// Uses only the first newly selected node; clearing the selection raises nothing. When the
        /// cast to IValueObject throws, null is reported for "KEY_" tags, and nothing is raised for
        /// other tags such as "LOAD".
        /// </summary>
        private void treeMain_AfterSelect(object sender, SelectEventArgs e) {
            if(e.NewSelections.Count > 0) {
                Object t_obj = ((UltraTreeNode)e.NewSelections[0]).Tag;
                if(t_obj == null) {
                    OnSelectionChanged(new SelectionChangedEventArgs(null));
                    return;
                }
                try {
                    IValueObject ivo = ((IValueObject)((UltraTreeNode)e.NewSelections[0]).Tag);
                    OnSelectionChanged(new SelectionChangedEventArgs(ivo));

                } catch {
                    if(t_obj.ToString().StartsWith("KEY_")) {
                        OnSelectionChanged(new SelectionChangedEventArgs(null));
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Loads children only while the placeholder is present, so each node loads once; the
        /// expansion is never cancelled.
        /// </summary>
        private void treeMain_BeforeExpand(object sender, CancelableNodeEventArgs e) {
            Object tag_obj = e.TreeNode.Tag;
            if(nodeRequiresLoad(e.TreeNode))
                loadNodeChildren(e.TreeNode);
        }

        /// <summary>
        /// Both checkboxes rebuild the whole tree, which drops lazily loaded branches and replaces
        /// the combobox items.
        /// </summary>
        private void chkShowInactiveOrgUnits_CheckedChanged(object sender, EventArgs e) {
            refreshData();
        }

        private void chkShowInactiveUsers_CheckedChanged(object sender, EventArgs e) {
            refreshData();
        }

        /// <summary>
        /// ListObject is the bound ValueListItem. Selecting and activating its node makes the tree
        /// raise AfterSelect, which passes the selection on to subscribers.
        /// </summary>
        private void cmbFindUser_SelectionChanged(object sender, EventArgs e) {
            if(cmbFindUser.SelectedItem != null && cmbFindUser.SelectedItem.DataValue != null) {
                var userNode = cmbFindUser.SelectedItem.ListObject as ValueListItem;

                if(userNode.Tag != null && userNode.Tag is UltraTreeNode treeNode) {
                    treeNode.Selected = true;
                    treeMain.ActiveNode = treeNode;
                }
            }
        }

        /// <summary>
        /// Finds the node through the combobox items by comparing the UserVO Id; returns null when
        /// no item matches.
        /// </summary>
        public UltraTreeNode getUserNode(UserVO user) {
            var existing = RepValueListItems
                .FirstOrDefault(vl => 
                    ((vl.Tag as UltraTreeNode)?.Tag as UserVO)?.Id == user.Id
                )?.Tag as UltraTreeNode;

            return existing;
        }
        /// <summary>
        /// Does nothing for null or for a node that is already selected; otherwise selects it and
        /// makes it the active node.
        /// </summary>
        public void SetActiveUserNode(UltraTreeNode userNode) {
            if(userNode is null || userNode.Selected) return;

            userNode.Selected = true;
            treeMain.ActiveNode = userNode;
        }
       
    }
}
