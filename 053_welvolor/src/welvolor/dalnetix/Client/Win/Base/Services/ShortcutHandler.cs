/*
 * Maps key combinations from the shortcut module setting to actions. Create builds the table from
 * the stored hotkeys. A form's ProcessCmdKey forwards key presses to this ProcessCmdKey. Matching
 * actions raise the static FormRequested event for subscribers to open the form. Each run is timed
 * by PerfMonAuditor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using TelsaVio.Client.Win.Base.Services;
using Serilog;

namespace welvolor.dalnetix.Client.Win.Base.Services;

public class ShortcutHandler
{
    private static readonly ILogger Log = Serilog.Log.ForContext<ShortcutHandler>();

    private readonly Dictionary<Keys, ShortcutModuleSetting.ShortcutAction> _shortcuts = new();

    private ShortcutHandler()
    {
    }

    /// <summary>
    /// Returns null when the settings are missing, fail to load, or have no hotkeys. Callers must
    /// expect no handler.
    /// </summary>
    public static ShortcutHandler Create()
    {
        ShortcutModuleSetting settings;
        try
        {
            settings = ModuleSettingBO.Load<ShortcutModuleSetting>();
            if (settings == null)
                return null;
        }
        catch( Exception e )
        {
            Log.Error( e, "Can't load settings" );
            return null;
        }

        var hotKeys = settings.Hotkeys;
        if( hotKeys == null )
            return null;

        var handler = new ShortcutHandler();
        foreach (var hotKey in hotKeys.Keys)
        {
            // Keys are written as enum names joined by '|'. For example, "Control|F5" becomes
            // Keys.Control | Keys.F5.
            var keyElements = hotKey.Split('|');
            var keys = (Keys) 0;
            foreach( var keyElement in keyElements )
            {
                try
                {
                    keys |= (Keys) Enum.Parse( typeof ( Keys ), keyElement );
                }
                catch( ArgumentException )
                {
                }
            }

            // When two entries give the same combination, the first one listed wins.
            if( !handler._shortcuts.ContainsKey( keys ) )
                handler._shortcuts.Add( keys, hotKeys[hotKey] );
        }

        return handler;
    }
        
    public bool ProcessCmdKey(Keys keyData)
    {
        // keyData must match exactly, modifiers included. Returning false leaves the key to normal
        // processing.
        if( !_shortcuts.TryGetValue( keyData, out var action ) )
            return false;

        RunAction( action );
        return true;
    }


    /// <summary>
    /// Static, so every handler raises to the same subscribers. The sender is null.
    /// </summary>
    public static event EventHandler<FormRequestedEventArgs> FormRequested;

    private static void RunAction( ShortcutModuleSetting.ShortcutAction action )
    {
        // The audit is labelled with the target form's name, or with the commander method when
        // there is no target.
        var guid = PerfMonAuditor.StartMeasure( PerfMonAuditor.AuditActionType.Shortcut,
            action.Target != null ? action.Target.Name : action.AppCommanderMethod, false );
            
        switch( action.Type )
        {
        case ShortcutModuleSetting.ShortcutActionType.FormShow:
            FormRequested?.Invoke( null, new FormRequestedEventArgs
            {
                FormType = action.Target,
                Parameters = action.Parameters,
                Method = action.AppCommanderMethod
            } );
            break;
        case ShortcutModuleSetting.ShortcutActionType.FormShowDialog:
            FormRequested?.Invoke( null, new FormRequestedEventArgs
            {
                FormType = action.Target,
                Parameters = action.Parameters,
                ShowDialog = true,
                Method = action.AppCommanderMethod
            } );
            break;
        default:
            // An unknown action type is shown as an error, not thrown, so the measurement below is
            // still ended.
            AppSession.showErrorMessage(
                new ArgumentOutOfRangeException( "action.Type", action.Type, "Unknown shortcut action type" ) );
            break;
        }
            
        PerfMonAuditor.EndMeasure( guid );
    }
}
    
public sealed class FormRequestedEventArgs
{
    public string Method { get; init; }
    public Type FormType { get; init; }
    public Dictionary<string, string> Parameters { get; init; }
    public bool ShowDialog { get; init; }
}
