/*
 * Hosts a WPF home page inside a WinForms form and keeps its activity list current. The
 * constructor places the view in an ElementHost, builds the view model over a backend tied to this
 * form, and hooks the Load, Activated and global synchronization events. Load shows the view,
 * while activation and finished synchronizations both route to RefreshActivities; Dispose unhooks
 * the global event and disposes the view model.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Forms;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Shared;
using Dalnetix.Social.Service.Contract.Dto;
using dalnetix.Client.Presentation.HomePage;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Client.Win.App.Forms.HomePage;
using TelsaVio.Client.Win.Base.Services;
using ReactiveUI;
using Serilog;
using System.Windows.Forms.Integration;

namespace TelsaVio.Client.Win.App.Forms {
    public partial class HomePageFRM: AppBaseForm {

        private static readonly ILogger Log = Serilog.Log.ForContext< HomePageFRM >();
        private readonly HomePageView _view;
        private readonly HomePageViewModel _viewModel;

        public HomePageFRM() {

            // The returned id pairs with EndMeasure at the end of the constructor, so the timing
            // covers building the form but not loading the view.
            Guid ident = PerfMonAuditor.StartMeasure( PerfMonAuditor.AuditActionType.FormDisplay, "HomePageFRM" );

            Name = "HomePageFRM";
            Text = dalnetix.Client.Win.SharedStrings.Resources.Strings.HomePage_frmCaption;
            ClientSize = new Size( 1147, 692 );
            if( !IDEutils.IsDesignMode ) {
                Icon = ImageListFRM.GetIcon( ImageListFRM.Icons.Home );
            }

            _view = new HomePageView();
            WpfStyleHelper.ApplyColorTheme( _view, "/dalnetix.Client.Win.Wpf;component/Themes/AppTheme" );
            Controls.Add( new ElementHost() {
                Dock = System.Windows.Forms.DockStyle.Fill,
                Child = _view
            } );

            var backend = new HomePageBackend( this );
            _viewModel = new HomePageViewModel( backend );

            // Load is an async handler, so failures are caught here, logged and shown to the user
            // instead of escaping the event.
            Load += async delegate {
                try {
                    // The message callback keeps only items whose Source is a MessageDto; OfType
                    // drops every other source before the backend is called.
                    await _view.ShowAsync( _viewModel, messages => backend.ShowMessagesAsync( messages.Select( m => (object)m.Source ).OfType< MessageDto >().ToList(), true ) );
                }
                catch( Exception ex ) {
                    Log.Error( ex, "Unable to load the home page" );
                    AppSession.showErrorMessage( ex );
                }
            };
            Activated += ( _, _ ) => RefreshActivities();

            // Removed again in Dispose, so the shared event instance does not keep calling or
            // referencing a closed form.
            GlobalEvents.Instance.SynchronizationFinished += Instance_SynchronizationFinished;

            PerfMonAuditor.EndMeasure( ident );
        }

        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                GlobalEvents.Instance.SynchronizationFinished -= Instance_SynchronizationFinished;
                _viewModel.Dispose();
            }
            base.Dispose( disposing );
        }

        public void updateDisplayForTestServer() {
            // ignore
        }

        public static void OpenLink( HPlinkVO linkVo ) => HomePageBackend.OpenLink( linkVo );

        /// <summary>
        /// Synchronization may finish on another thread; BeginInvoke queues the refresh on the UI
        /// thread and the return keeps the direct call UI-thread only.
        /// </summary>
        private void Instance_SynchronizationFinished( object? sender, EventArgs e ) {
            if( InvokeRequired ) {
                BeginInvoke( new Action( RefreshActivities ) );
                return;
            }
            RefreshActivities();
        }

        private void RefreshActivities() {

            // Skipping while the view model is not idle stops activations and sync events from
            // starting overlapping refreshes.
            if( IsDisposed || !_viewModel.IsIdle ) {
                return;
            }
            // Execute yields an observable that runs on subscription; the error handler logs
            // failures instead of letting them surface.
            _viewModel.RefreshActivitiesCommand.Execute().Subscribe( _ => { }, ex => Log.Error( ex, "Unable to refresh the agenda" ) );
        }
    }
}
