using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using welvolor.dalnetix.Client.Win.App.Themes;
using dalnetix.Client.Win.SharedStrings.Resources;
using welvolor.dalnetix.Shared;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Communication.Messages;
using TelsaVio.Shared;

namespace welvolor.dalnetix.Client.Win.Base.Forms;

/// <summary>
/// Displays information about the application - product, build, session and assemblies.
/// </summary>
public partial class AboutWindow : DialogWindowBase
{
    /// <summary>
    /// Prefix of the resource keys that belong to this form. The resource dictionaries are keyed by the full name
    /// of the control (e.g. <c>TelsaVio.Client.Win.Base.Forms.AboutFRM.valProductName</c>).
    /// </summary>
    private const string ResourceKeyPrefix = "TelsaVio.Client.Win.Base.Forms.AboutFRM.";

    /// <summary>
    /// Used when the installation has no "logoCustomer.Tag" resource, so the logo, label and name
    /// always have a link target.
    /// </summary>
    private const string DefaultWelvolorUrl = "http://www.vendor.example";

    /// <summary>
    /// Logger of this form.
    /// </summary>
    private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<AboutWindow>();

    /// <summary>
    /// One application assembly file, shown on the Assemblies tab.
    /// </summary>
    private sealed record AssemblyRow(string Name, string Version, DateTime Modified, string File);

    /// <summary>
    /// One entry of the client info message, shown on the System Info tab.
    /// </summary>
    private sealed record SystemInfoRow(string Name, string? Value);

    /// <summary>
    /// Data the window is bound to. Everything is captured when the window is constructed - the window is
    /// modal and the data cannot change while it is open.
    /// </summary>
    private sealed class AboutInfo
    {
        public string CloseText { get; private init; } = null!;

        public string CopyText { get; private init; } = null!;

        // Branding read from the resources of the form. Everything keeps its default when the installation has no
        // such resource entry.
        public string ProductName { get; private init; } = null!;

        public string? RegisteredTo { get; private init; }

        /// <summary>
        /// Whitespace-only text counts as absent, so the registration line is collapsed instead of
        /// shown blank.
        /// </summary>
        public bool HasRegisteredTo => !string.IsNullOrWhiteSpace( RegisteredTo );

        public string? Build { get; private init; }

        public string SoftwareLabel { get; private init; } = null!;

        public string SoftwareName { get; private init; } = null!;

        // The customer logo - the "logoCustomer" resource.
        public ImageSource? CustomerLogo { get; private init; }

        /// <summary>
        /// Drives the logo border's visibility; without an image the logo area stays empty rather
        /// than showing a clickable blank.
        /// </summary>
        public bool HasCustomerLogo => CustomerLogo is not null;

        // Where the click on the logo leads to - the resource "logoCustomer.Tag".
        public string CustomerUrl { get; private init; } = null!;

        /// <summary>
        /// Loads the data from the localization resources and the installed assemblies.
        /// </summary>
        public static AboutInfo Load()
        {
            // Stays null when the version cannot be read; the build line is then empty and the
            // copy button does nothing.
            string? build = null;

            try
            {
                // The build is the version of the assembly that defines BaseException, not of this
                // window's own assembly.
                build = typeof ( BaseException ).Assembly.GetName().Version?.ToString();
            }
            catch ( Exception ex )
            {
                // A failed read is only logged so the window still opens.
                Log.Warning( ex, "Unable to read the build number" );
            }

            // Every branding entry falls back to a fixed default, so the bound properties that are
            // not nullable never end up null.
            return new AboutInfo
            {
                CloseText = Mnemonic.ToWpf( Strings.cmdClose ),
                CopyText = Strings.dlgCopyDetails,
                ProductName = ResourceText( "valProductName" ) ?? "Inception Win Client",
                RegisteredTo = ResourceText( "lblRegisteredTo" ),
                Build = build,
                SoftwareLabel = SharedStringsHelper.Text( "label1", "Software:" ),
                SoftwareName = ResourceText( "label2" ) ?? "Example Vendor",
                CustomerLogo = ResourceImage( "logoCustomer" ),
                CustomerUrl = ResourceText( "logoCustomer", "Tag" ) ?? DefaultWelvolorUrl
            };
        }

        /// <summary>
        /// Resource text of the form - <c>null</c> when the installation has no such resource.
        /// </summary>
        private static string? ResourceText( string control, string property = "Text" )
        {
            // The key is the prefix plus the control name, e.g. "...AboutFRM." + "label2", and the
            // property selects "Text", "Tag" or "Image".
            var text = welvolor.Common.Utils.WinFormStyleHelper.Instance.GetResource<string?>( ResourceKeyPrefix + control, property );

            // Empty or whitespace resource text is treated like a missing entry, so the caller's
            // default applies.
            if ( !string.IsNullOrWhiteSpace( text ) )
            {
                return text;
            }

            return null;
        }

        /// <summary>
        /// Resource image of the form.
        /// </summary>
        private static ImageSource? ResourceImage( string control )
        {
            var image = welvolor.Common.Utils.WinFormStyleHelper.Instance.GetResource<System.Drawing.Image?>( ResourceKeyPrefix + control, "Image" );

            // Converts the resource image for WPF binding; a missing image gives no logo.
            return WpfStyleHelper.ToImageSource( image );
        }
    }

    /// <summary>
    /// The tabs are loaded once per window and only when first selected, so users who never open
    /// them pay no cost.
    /// </summary>
    private bool _assembliesLoaded;
    private bool _systemInfoLoaded;

    public AboutWindow()
    {
        InitializeComponent();

        // Everything is loaded once here; the bindings never see later changes.
        DataContext = AboutInfo.Load();
        Title = Mnemonic.Strip( Strings.mnuTools_About );

        // The assemblies and the session details stay visible only for the users with the required role, as the
        // Tools - System Information command. The Product Information tab is kept for every user.
        var canSeeDetails = AppSession.Instance.IsUserInRole( Core.Values.SectionType.Help, Core.Values.ActionType.SystemInformation );

        // Collapsed tabs cannot be selected by the user, so their content is never loaded for
        // users without the role.
        tabAssemblies.Visibility = canSeeDetails ? Visibility.Visible : Visibility.Collapsed;
        tabSystemInfo.Visibility = canSeeDetails ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Shows the dialog with the given window as its owner.
    /// </summary>
    public static void ShowDialog( System.Windows.Forms.IWin32Window owner )
    {
        var window = new AboutWindow();

        window.SetIcon( AppSession.Icon );
        // Resolves the top-level window behind the WinForms owner; a zero handle leaves the dialog
        // unowned.
        window.SetOwner( WindowOwner.TopLevelHandle( owner ) );

        // ReSharper disable once AsyncApostle.AsyncWait - a modal dialog has to block the caller here
        window.ShowDialog();
    }

    private void SetOwner( nint ownerHandle )
    {
        // WPF windows do not have an owner by default. Setting the owner keeps the dialog modal to the rest of the
        // application and centers it correctly - WindowStartupLocation.CenterOwner only works with an owner.
        if ( ownerHandle == nint.Zero )
        {
            return;
        }

        // Assigns a Win32 owner, since the owner here is a native handle rather than a WPF window.
        new WindowInteropHelper( this ).Owner = ownerHandle;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
    }

    private void SetIcon( Icon? icon )
    {
        if ( icon is null )
        {
            return;
        }

        // Converts the WinForms icon handle into an image source WPF can use as the window icon.
        Icon = Imaging.CreateBitmapSourceFromHIcon( icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions() );
    }

    /// <summary>
    /// Closes the window.
    /// </summary>
    private void Close_Click( object sender, RoutedEventArgs e )
    {
        // Setting DialogResult on a modal window also closes it.
        DialogResult = false;
    }

    /// <summary>
    /// Marks the press on the logo as handled.
    /// </summary>
    private void Logo_PreviewMouseDown( object sender, MouseButtonEventArgs e )
    {
        // The press is marked handled while it tunnels, so the bordered elements do not react to
        // it; the link is opened on button up in Logo_Click.
        e.Handled = true;
    }

    /// <summary>
    /// Opens the link the clicked logo points to.
    /// </summary>
    private void Logo_Click( object sender, MouseButtonEventArgs e )
    {
        // The target comes from the element's Tag, which is bound to CustomerUrl; a missing or
        // empty Tag opens nothing.
        if ( sender is FrameworkElement { Tag: string url } && url.Length > 0 )
        {
            OpenUrl( url );
        }
    }

    private static void OpenUrl( string url )
    {
        try
        {
            // A failure to open the link is only logged, so a bad URL never breaks the dialog.
            CommonGuiServices.OpenFile( url );
        }
        catch ( Exception ex )
        {
            Log.Warning( ex, "Unable to open {Url}", url );
        }
    }

    /// <summary>
    /// Copies the build number to the clipboard.
    /// </summary>
    private void CopyBuild_Click( object sender, RoutedEventArgs e )
    {
        // Copies only a non-empty build; with no build the button has no effect.
        if ( DataContext is AboutInfo { Build: { Length: > 0 } build } )
        {
            try
            {
                Clipboard.SetText( build );
            }
            catch ( System.Runtime.InteropServices.COMException ex )
            {
                // The clipboard can be held by another process; a failed copy is only logged at
                // debug level.
                Log.Debug( ex, "Unable to copy the build number" );
            }
        }
    }

    /// <summary>
    /// Loads the tab content the first time its tab is selected.
    /// </summary>
    private async void Tabs_SelectionChanged( object sender, SelectionChangedEventArgs e )
    {
        // Only the direct selection changes of the tab control - not selection changes bubbling up from the nested
        // grids.
        if ( !ReferenceEquals( e.OriginalSource, tabs ) )
        {
            // SelectionChanged bubbles, so the DataGrids inside the tabs would otherwise also
            // trigger this handler.
            return;
        }

        try
        {
            if ( ReferenceEquals( tabs.SelectedItem, tabAssemblies ) && !_assembliesLoaded )
            {
                // The flag is set before the await, so reselecting the tab while files are still
                // being read starts no second load. After a failure the tab is not retried.
                _assembliesLoaded = true;

                // Reading the assembly files of the application folder is kept off the UI thread.
                gridAssemblies.ItemsSource = await Task.Run( LoadAssemblies );
            }
            else if ( ReferenceEquals( tabs.SelectedItem, tabSystemInfo ) && !_systemInfoLoaded )
            {
                _systemInfoLoaded = true;
                // Runs on the UI thread because it reads the session state.
                gridSystemInfo.ItemsSource = LoadSystemInfo();
            }
        }
        catch ( Exception ex )
        {
            // A failure of the tab content must not keep the user from using the window.
            Log.Error( ex, "Unable to load the About tab" );
            // Also reports the error to the user; the window stays open and usable.
            AppSession.showErrorMessage( ex );
        }
    }

    /// <summary>
    /// The Assemblies tab - the .dll files of the application folder with the assembly version and the last
    /// modification date.
    /// </summary>
    private static List<AssemblyRow> LoadAssemblies()
    {
        // Lists the folder of this assembly, i.e. the application folder.
        var path = Path.GetDirectoryName( typeof ( AboutWindow ).Assembly.Location )!;
        var rows = new List<AssemblyRow>();

        foreach ( var file in Directory.GetFiles( path, "*.dll" ) )
        {
            var name = Path.GetFileNameWithoutExtension( file );
            // Shown when the file has no readable assembly version.
            var version = "?.?.?.?";

            try
            {
                // Reads the assembly name without loading the assembly.
                var assemblyName = AssemblyName.GetAssemblyName( file );

                // Replaces the file name with the assembly's own name when the file is a managed
                // assembly.
                name = assemblyName.Name!;
                version = assemblyName.Version?.ToString() ?? version;
            }
            catch ( Exception ex ) when ( ex is BadImageFormatException or FileLoadException or ArgumentException )
            {
                // Not a managed assembly - a native .dll or an inconsistent file; still listed with the file name.
            }

            // Native and unreadable files are still listed, with the file name and a placeholder
            // version.
            rows.Add( new AssemblyRow( name, version, File.GetLastWriteTime( file ), Path.GetFileName( file ) ) );
        }

        // Case-insensitive ordinal sort, so "abc" and "Abc" sort together regardless of culture.
        return rows.OrderBy( r => r.Name, StringComparer.OrdinalIgnoreCase ).ToList();
    }

    /// <summary>
    /// The System Info tab - the client info message of the current session with the synchronization address.
    /// </summary>
    private static List<SystemInfoRow> LoadSystemInfo()
    {
        // Adds the synchronization address to the returned property dictionary; it then shows
        // under its localized key name.
        var values = AppSession.Instance.GetClientInfoMessage().GetPropertiesWithValues();

        // The synchronization address becomes a visible entry of the list.
        values.Add( Strings.ClientInfo_SynchroURL, AppSession.Instance.MobileWebUrl );

        // The technical details - identifiers and internal file/service links - are of no use to an user and would
        // only clutter the list.
        var hidden = new[]
        {
            "UserId",
            "UserLoginName",
            "ImpersonatedUserId",
            "CurrentUserId",
            "AssembliesList",
            "SynchronizerLink",
            "DownloaderLink",
            "DataVersion"
        };

        // The labels fall back to the raw key when no "ClientInfo_" text exists. Values are shown
        // as strings, and null stays empty.
        return values.Where( p => !hidden.Contains( p.Key ) ).Select( p => new SystemInfoRow( SharedStringsHelper.Text( "ClientInfo_" + p.Key, p.Key ), p.Value?.ToString() ) ).ToList();
    }
}
