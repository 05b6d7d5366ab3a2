using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Welvolor.Dalnetix.Common;
using Seltevan.Common.Utils;
using TelsaVio.Config;
using Serilog;

using ILogger = Serilog.ILogger;

namespace welvolor.dalnetix.Client.Win.Base.Services;

/// <summary>
/// The Inception ID sign-in kept for the desktop user until it is signed out again: the tokens,
/// plus the login, the tenant user and the enrollment code which are needed to get a new access
/// token when the current one has expired. Stored encrypted for the current Windows user, per database.
/// </summary>
public sealed record SsoLocalSession
{
    /// <summary>Where the sign-in was kept in the registry before it moved to a per-user file.</summary>
    private const string LegacyRegistryApp = "Memphis";
    private const string LegacyRegistryValue = "SsoSession";

    private static readonly ILogger Log = Serilog.Log.ForContext<SsoLocalSession>();

    /// <summary>Not a secret: additional entropy for protecting the stored session with the Windows account.</summary>
    private static readonly byte[] Entropy = Encoding.UTF8.GetBytes( "Welvolor.Inception.SsoLocalSession" );

    /// <summary>How long an interactive sign-in may take to make an expired desktop session work again.</summary>
    private static readonly TimeSpan InteractiveSignInTimeout = TimeSpan.FromMinutes( 3 );

    /// <summary>How long signing out may wait for the server to revoke the refresh token.</summary>
    private static readonly TimeSpan RevokeWait = TimeSpan.FromSeconds( 5 );
    /// <summary>
    /// Guards Attach so the provider and the rejection handler are registered only once.
    /// </summary>
    private static bool _attached;

    public string Login { get; init; }

    /// <summary>Which permission set the user signed in with.</summary>
    public string EnrollmentCode { get; init; }
    public string TenantUserId { get; init; }
    public string AccessToken { get; init; }
    public string RefreshToken { get; init; }
    public string IdToken { get; init; }
    public bool Impersonation { get; init; }

    /// <summary>The access token is missing or expires within a minute.</summary>
    public bool IsExpired => string.IsNullOrEmpty( AccessToken )
                                 || MobileProxy.ReadTokenTimes( AccessToken ).ExpiresAt <= DateTime.UtcNow.AddMinutes( 1 );

    /// <summary>
    /// The provider of MobileProxy's Inception ID tokens: the stored tokens, renewed silently,
    /// and the sign-in window only when the session cannot be renewed silently and the caller may ask.
    /// </summary>
    public static void Attach()
    {
        // Not synchronised; Attach is expected to be called from one thread.
        if( _attached )
            return;

        _attached = true;
        MobileProxy.SsoTokenProvider = TokenAsync;
        MobileProxy.SsoTokenRejected += login =>
        {
            // Only the tokens of the same login are dropped; login, tenant user and enrollment
            // code stay so an interactive sign-in can still renew the session.
            var held = TryLoad();
            if( held != null && string.Equals( held.Login, login, StringComparison.OrdinalIgnoreCase ) )
                Write( held with {
                    AccessToken = null,
                    RefreshToken = null,
                    IdToken = null 
                } );
        };
    }
        
    /// <summary>
    /// Returns null whenever no token can be had; with no stored session there is nothing to renew
    /// from.
    /// </summary>
    private static async Task<string> TokenAsync( bool interactive, CancellationToken cancellationToken )
    {
        var session = TryLoad();
        if( session == null )
            return null;

        if( !string.IsNullOrEmpty( session.RefreshToken ) )
        {
            var silent = await InceptionIdSignIn.RefreshAsync( session.RefreshToken, cancellationToken ).ConfigureAwait( false );
            if( silent.Success )
            {
                // The server may rotate the refresh token, so the new one replaces the old; a
                // missing ID token keeps the previous one.
                Write( session with {
                    AccessToken = silent.AccessToken,
                    RefreshToken = silent.RefreshToken,
                    IdToken = silent.IdToken ?? session.IdToken 
                } );
                return silent.AccessToken;
            }
        }

        // Only sign in interactively when allowed, and only accept the same user.
        if( !interactive || string.IsNullOrEmpty( session.EnrollmentCode ) )
            return null;

        var result = await InceptionIdSignIn
                         .SignInAsync( session.EnrollmentCode, session.Login, InteractiveSignInTimeout, null, cancellationToken )
                         .ConfigureAwait( false );
        if( !result.Success )
            return null;

        // A different account may sign in from the window; its tokens are refused so the stored
        // session never changes user.
        if( !string.Equals( InceptionIdSignIn.TenantUserIdOf( result.AccessToken ), session.TenantUserId,
                StringComparison.OrdinalIgnoreCase ) )
        {
            Log.Warning( "Inception ID sign-in of {Login} was done by another user; not used", session.Login );
            return null;
        }

        Write( session with {
            AccessToken = result.AccessToken,
            RefreshToken = result.RefreshToken,
            IdToken = result.IdToken 
        } );
        return result.AccessToken;
    }

    public static void Remember(string login, string enrollmentCode, InceptionIdSignIn.Result result)
    {
        // Only successful sign-ins with a login are kept; otherwise the previous session is left
        // untouched.
        if( string.IsNullOrEmpty( login ) || result?.Success != true )
            return;

        Write( new SsoLocalSession
        {
            Login = login,
            EnrollmentCode = enrollmentCode,
            TenantUserId = InceptionIdSignIn.TenantUserIdOf( result.AccessToken ),
            Impersonation = InceptionIdSignIn.IsImpersonation( result.AccessToken ),
            AccessToken = result.AccessToken,
            RefreshToken = result.RefreshToken,
            IdToken = result.IdToken
        } );
    }

    public static SsoLocalSession TryLoad()
    {
        try
        {
            var stored = ReadProtected();
            if( stored == null || stored.Length == 0 )
                return null;

            var session = JsonSerializer.Deserialize<SsoLocalSession>(
                Encoding.UTF8.GetString( ProtectedData.Unprotect( stored, Entropy, DataProtectionScope.CurrentUser ) ) );
            // A session without a login is treated as absent, since renewal and rejection matching
            // depend on it.
            return string.IsNullOrEmpty( session?.Login ) ? null : session;
        }
        catch( Exception e )
        {
            Log.Warning( e, "Stored Inception ID session could not be read; ignoring it" );
            return null;
        }
    }

    /// <summary>
    /// Forget the sign-in and ask the server to revoke its refresh token.
    /// </summary>
    public static void Clear(bool waitForRevoke = false)
    {
        // Loaded before deleting, because the refresh token is needed afterwards for revoking.
        var current = TryLoad();
        try
        {
            File.Delete( FilePath );
        }
        catch( Exception e )
        {
            Log.Warning( e, "Remembered Inception ID session could not be deleted" );
        }

        if( string.IsNullOrEmpty( current?.RefreshToken ) )
            return;

        // Revoking runs in the background; it is only waited for, briefly, when asked to.
        var revoking = Task.Run( () => InceptionIdSignIn.RevokeAsync( current.RefreshToken ) );
        // Without waitForRevoke the task is not observed, so a failed revoke goes unnoticed.
        if( waitForRevoke && !revoking.Wait( RevokeWait ) )
            Log.Warning( "Revoking the Inception ID refresh token of {Login} did not finish in time", current.Login );
    }

    private static void Write(SsoLocalSession session)
    {
        try
        {
            var json = JsonSerializer.Serialize( session );
            SaveProtected( FilePath, ProtectedData.Protect( Encoding.UTF8.GetBytes( json ), Entropy,
                DataProtectionScope.CurrentUser ) );
        }
        catch( Exception e )
        {
            Log.Warning( e, "Inception ID session could not be stored; sign-in will not be remembered" );
        }
    }

    private static string FilePath => LocalUserSettings.SsoFile( DataCFG.SqlDatabase );

    /// <summary>The stored session, falling back to the one kept in the registry.</summary>
    private static byte[] ReadProtected()
    {
        string file = FilePath;
        // The registry is only consulted while no file exists; after the move the file always
        // wins.
        return File.Exists( file ) ? File.ReadAllBytes( file ) : ClaimLegacy( file );
    }

    /// <summary>
    /// Moves a sign-in stored in the user's registry into the file and clears it in the registry.
    /// </summary>
    private static byte[] ClaimLegacy(string file)
    {
        // The registry value holds the same protected bytes as the file, Base64 encoded.
        var encoded = Dalnetix.Shared.WinApplicationHelper.registryRead( LegacyRegistryApp, "", LegacyRegistryValue );
        if( string.IsNullOrEmpty( encoded ) )
            return null;

        byte[] protectedBytes = Convert.FromBase64String( encoded );
        // The file is written before the registry value is emptied, so a failure in between leaves
        // the session in at least one place.
        SaveProtected( file, protectedBytes );
        Dalnetix.Shared.WinApplicationHelper.registryWrite( LegacyRegistryApp, "", LegacyRegistryValue, "" );
        Log.Information( "Remembered Inception ID session taken over from the registry for {Environment}",
            DataCFG.SqlDatabase );
        return protectedBytes;
    }

    private static void SaveProtected(string file, byte[] stored)
    {
        Directory.CreateDirectory( Path.GetDirectoryName( file ) );

        // Writing to a temporary file and moving it over keeps a reader from seeing a half written
        // session.
        string temp = file + ".tmp";
        File.WriteAllBytes( temp, stored );
        File.Move( temp, file, true );
    }
}
