/*
 * Shows, for one institution or person, its target group items, each with an image marking whether
 * it has an owner. Either refreshData overload stores the customer and passes its values to
 * RefreshDataAsync. That method loads the items and builds a two-column DataSet in the background,
 * then binds and adjusts the grid on the UI thread. A double-click on a row, if the user has the
 * right, requests the MarkTopClientsFRM form for the stored customer and then reloads the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinGrid;
using welvolor.dalnetix.Shared;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    public partial class TargetGroupListCTRL : AppBaseUserControl
    {
        /// <summary>
        /// A new token is made for each form request and passed as the form's first argument.
        /// </summary>
        private GuiRequestor.DialogListener _MarkTopClientsDL = new GuiRequestor.DialogListener();
        /// <summary>
        /// Holds the items from the latest load. Each refresh replaces the whole list from the
        /// background thread.
        /// </summary>
        private List<DynFldItemVO> _TGlist = new List<DynFldItemVO>();
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DynFldItemVO> TGlist
        {
            get { return _TGlist; }
            set { _TGlist = value; }
        }
       
        public TargetGroupListCTRL()
        {
            InitializeComponent();
            InitializeComponents();
            
        }

        private void InitializeComponents()
        {
            // Skipped in design mode, so the designer keeps the caption set in
            // InitializeComponent.
            if (IsDesignMode) return;
            grpTG.Text = SharedStringsHelper.Text("Currently in my Target Group", "Currently in my Target Group");
        }

        /// <summary>
        /// New overload to work with customers (Institutions)
        /// </summary>
        /// <param name="pInst"></param>
        public void refreshData(InstitutionBO pInst, UserVO pUser)
        {
            // Stored so that a later double-click can pass this institution to the form and reload
            // it.
            _institution = pInst;
            RefreshDataAsync(pInst.Values, pUser);
        }
        
        /// <summary>
        /// New overload to work with personal customers (PersonBO)
        /// </summary>
        /// <param name="pPers"></param>
        public void refreshData(PersonBO pPers, UserVO pUser)
        {
            _person = pPers;
            // Cleared because the double-click handler checks _institution first and falls back to
            // _person only when it is null.
            _institution = null;
            RefreshDataAsync(pPers.Values, pUser);
        }

        private InstitutionBO _institution;
        private PersonBO _person;
        private UserVO _user;

        private void RefreshDataAsync(BaseVO pOwner, UserVO pUser)
        {
            // Important: run loading in the background
            AsyncHelper.RunAsync(
                // Work to do in the background:
                // load TGlist + build duplicated DataSet
                () =>
                {
                    _user = pUser;
                    // Runs off the UI thread, so this work must not touch the grid; the
                    // continuation below does that.
                    TGlist = DynFldItemBO.getTGSForOwnerAndUser(pOwner, pUser);

                    // Build a cloned DataSet in the background
                    DataSet clone = new DataSet();
                    clone.Tables.Add("TG");

                    // Column names come from localized strings, so the layout code below finds the
                    // image column by index, not by name.
                    clone.Tables["TG"].Columns.Add(SharedStringsHelper.Text("TARGET_LBL", "Target Group"), typeof(string));
                    clone.Tables["TG"].Columns.Add(SharedStringsHelper.Text("Involved", "Included"), typeof(Image));

                    foreach (DynFldItemVO item in TGlist)
                    {
                        // For example, an item whose OwnerVO is null gets the Delete.png image,
                        // and any other item gets Ok.png.
                        clone.Tables["TG"].Rows.Add(
                            item.Text,
                            item.OwnerVO == null
                                ? global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("Delete.png")
                                : global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("Ok.png")
                        );
                    }

                    return clone;
                },

                // Continue on the UI thread with the result:
                ds =>
                {
                    // Bind to control
                    grdTargetGroups.DataSource = ds;

                    // Adjust grid layout
                    if (grdTargetGroups.DisplayLayout.Bands.Count > 0 &&
                        grdTargetGroups.DisplayLayout.Bands[0].Columns.Count >= 1)
                    {
                        // Column 1 is the image column. Making it narrow and hiding the headers
                        // leaves the text column to fill the rest of the width.
                        grdTargetGroups.DisplayLayout.Bands[0].Columns[1].Width = 20;
                        grdTargetGroups.DisplayLayout.Bands[0].Columns[1].Header.Caption = string.Empty;
                        grdTargetGroups.DisplayLayout.Bands[0].ColHeadersVisible = false;
                    }

                    grdTargetGroups.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                }
            );
        }

        private void grdTargetGroups_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            // A user without Open rights for target groups gets no response to the double-click.
            if (!AppSession.Instance.IsUserInRole(SectionType.TargetGroups, ActionType.Open))
                return;

            _MarkTopClientsDL.NewToken();
            // The form takes a list of customers as its second argument, and only the current
            // customer is added.
            var lstCommonRolesUlszVOList = new ArrayList();
            if (_institution != null)
                lstCommonRolesUlszVOList.Add(_institution);
            else
                lstCommonRolesUlszVOList.Add(_person);

            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.MarkTopClientsFRM,
               new object[] {
                    _MarkTopClientsDL.Token, //Needs token in 1st param
                    lstCommonRolesUlszVOList,//Array in 2nd param
                    new List<UserVO> {AppSession.Instance.DataOwnerUser.Values} //Needs List<UserVO> in 3rd param
               }
           );

            // refresh the grid
            if (_institution != null)
            {
                // Reloads with the stored user after the form request so the grid shows any
                // changes.
                RefreshDataAsync(_institution.Values, _user);
            }
            else
            {
                RefreshDataAsync(_person.Values, _user);
            }
        }
    }
}
