using System.Windows.Forms;
using System.Threading.Tasks;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.Base.Controls;
using System.ComponentModel;

namespace TelsaVio.Client.Win.App.Forms {

    partial class OrgStructureFRM {
        private TelsaVio.Client.Win.App.Controls.Browser.OrgStructureTreeViewCTRL strucviewMain;
        private System.Windows.Forms.Splitter splitter1;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panDetail;
        System.Windows.Forms.Control _detailCtrl;
        private bool _preventRefreshData;

        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public IValueObject? SelectedObject { get; set; }
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public ActivityVO? ActivityToShow { get; set; }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container? components = null;

        public OrgStructureFRM() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            InitializeComponents();
            strucviewMain.refreshData();

        }

        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if( components != null ) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        public async Task RefreshData() {
            if( _preventRefreshData ) {
                return;
            }
            showDetailControl();
            if( SelectedObject is null ) {
                return;
            }
            if( SelectedObject.GetType() == typeof( UserVO ) ) {
                var _user = (UserVO)SelectedObject;
                var detailCtrl = (TelsaVio.Client.Win.App.Controls.Browser.UserDetailsViewCTRL)_detailCtrl;
                detailCtrl.ActivityToShow = ActivityToShow;
                detailCtrl.User = new TelsaVio.Core.Objects.UserBO( (UserVO)_user );

                await detailCtrl.RefreshData();

                if( ActivityToShow != null ) {
                    detailCtrl.resizeUserListerViewCTRL();
                }
                _preventRefreshData = true;
                strucviewMain.SetActiveUserNode( strucviewMain.getUserNode( _user ) );
                _preventRefreshData = false;
            }
            else if( SelectedObject.GetType() == typeof( InstitutionVO ) ) {
                ( (TelsaVio.Client.Win.App.Forms.Details.InstitutionDetailFRM)_detailCtrl ).Institution = new TelsaVio.Core.Objects.InstitutionBO( (InstitutionVO)SelectedObject );
            }
            else if( SelectedObject.GetType() == typeof( PersonVO ) ) {
                ( (TelsaVio.Client.Win.App.Forms.Details.PersonDetailFRM)_detailCtrl ).Person = new TelsaVio.Core.Objects.PersonBO( (PersonVO)SelectedObject );
            }

            PerformLayout();
            _detailCtrl.PerformLayout();
        }

        private void showDetailControl() {

            if( _detailCtrl != null ) {
                Controls.Remove( _detailCtrl );
                _detailCtrl.Dispose();
            }
            if( SelectedObject != null && SelectedObject.GetType() == typeof( UserVO ) ) {
                _detailCtrl = new TelsaVio.Client.Win.App.Controls.Browser.UserDetailsViewCTRL();
            } else if( SelectedObject != null && SelectedObject.GetType() == typeof( InstitutionVO ) ) {
                var insttFrm = new TelsaVio.Client.Win.App.Forms.Details.InstitutionDetailFRM();
                insttFrm.TopLevel = false;
                insttFrm.FormBorderStyle = FormBorderStyle.None;
                _detailCtrl = insttFrm;
            } else if( SelectedObject != null && SelectedObject.GetType() == typeof( PersonVO ) ) {
                var prsnFrm = new TelsaVio.Client.Win.App.Forms.Details.PersonDetailFRM();
                prsnFrm.TopLevel = false;
                prsnFrm.FormBorderStyle = FormBorderStyle.None;
                _detailCtrl = prsnFrm;
            }
            else {
                _detailCtrl = new Label();
                System.Windows.Forms.Label detailLblCtrl = (System.Windows.Forms.Label)_detailCtrl;
                detailLblCtrl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                detailLblCtrl.ForeColor = System.Drawing.Color.Gray;
                detailLblCtrl.Text = "(" + base.LocalizeKey( "NA", "not available" ) + ")";
            }
            Controls.Add( _detailCtrl );
            ThreadJob();
        }

        private delegate void VoidDelegate();

        private void ThreadJob() {
            if( _detailCtrl.InvokeRequired ) {
                var d = new VoidDelegate( ThreadJob );
                _detailCtrl.Invoke( d );
                return;
            }
            _detailCtrl.Parent = panDetail;
            _detailCtrl.Size = new System.Drawing.Size( 5, 5 );
            _detailCtrl.Visible = true;
            _detailCtrl.Dock = DockStyle.Fill;
            _detailCtrl.Refresh();
            _detailCtrl.BringToFront();
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( OrgStructureFRM ) );
            this.strucviewMain = new TelsaVio.Client.Win.App.Controls.Browser.OrgStructureTreeViewCTRL();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panDetail = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.SuspendLayout();
            // 
            // strucviewMain
            // 
            this.strucviewMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.strucviewMain.IGStyleSetName = "";
            this.strucviewMain.Location = new System.Drawing.Point( 0, 0 );
            this.strucviewMain.Name = "strucviewMain";
            this.strucviewMain.Size = new System.Drawing.Size( 240, 320 );
            this.strucviewMain.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point( 240, 0 );
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size( 4, 320 );
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panDetail
            // 
            this.panDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panDetail.Location = new System.Drawing.Point( 244, 0 );
            this.panDetail.Name = "panDetail";
            this.panDetail.Size = new System.Drawing.Size( 290, 320 );
            this.panDetail.TabIndex = 2;
            // 
            // OrgStructureFRM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size( 6, 14 );
            this.ClientSize = new System.Drawing.Size( 534, 320 );
            this.Controls.Add( this.panDetail );
            this.Controls.Add( this.splitter1 );
            this.Controls.Add( this.strucviewMain );
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.Name = "OrgStructureFRM";
            this.Text = "OrgStructureFRM";
            this.ResumeLayout( false );
        }
        #endregion
    }
}
