/*
 * Finishes the organisation structure form: caption, localization, icon, styles, and the tree's
 * selection handler, which passes each selected object to RefreshData to rebuild the detail pane.
 */
using System;
using welvolor.Common.Utils;
using TelsaVio.Client.Win.App.Controls.Browser;
using dalnetix.Client.Win.SharedResources;


namespace TelsaVio.Client.Win.App.Forms {
    public partial class OrgStructureFRM: TelsaVio.Client.Win.Base.Services.AppBaseForm {

        private void InitializeComponents() {
            this.Text = Seltevan.Common.Utils.LocalizationHelper.Instance.getResString( this, "OrgStructure_frmCaption", this.Text );
            this.localizeFormControls( this );
            strucviewMain.OnSelectionChangedMessageHandler += strucviewMain_SelectionChanged;
            this.Icon = ImageListFRM.GetIcon( ImageListFRM.Icons.OrgStructure );
            WinFormStyleHelper.Instance.LoadResources( this );
        }
        /// <summary>
        /// ActivityToShow is cleared only after RefreshData completes, so it applies to just one
        /// selection.
        /// </summary>
        async void strucviewMain_SelectionChanged( object sender, OrgStructureTreeViewCTRL.SelectionChangedEventArgs e ) {
            SelectedObject = e.SelectedObject;
            await RefreshData();
            ActivityToShow = null;
        }
    }
}
