using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// A Windows shortcut (.lnk) read or written through the shell's ShellLink object.
/// </summary>
public sealed class ShellLink : IDisposable
{
    private const int MaxPath = 32768;

    private IShellLinkW _link = (IShellLinkW)new ShellLinkObject();

    /// <summary>
    /// Reads the shortcut in the given file.
    /// </summary>
    public static ShellLink Load(string file)
    {
        var link = new ShellLink();
        try
        {
            // STGM_READ
            ((IPersistFile)link._link).Load(file, 0);
            return link;
        }
        catch
        {
            link.Dispose();
            throw;
        }
    }

    public string? Target
    {
        get => Read((sb, n) => _link.GetPath(sb, n, IntPtr.Zero, 0));
        set => _link.SetPath(value ?? "");
    }

    public string Arguments
    {
        get => Read((sb, n) => _link.GetArguments(sb, n)) ?? "";
        set => _link.SetArguments(value ?? "");
    }

    public string? WorkingDirectory
    {
        get => Read((sb, n) => _link.GetWorkingDirectory(sb, n));
        set => _link.SetWorkingDirectory(value ?? "");
    }

    public string? Description
    {
        get => Read((sb, n) => _link.GetDescription(sb, n));
        set => _link.SetDescription(value ?? "");
    }

    /// <summary>
    /// Writes the shortcut to the given file.
    /// </summary>
    public void Save(string file) => ((IPersistFile)_link).Save(file, true);

    public void Dispose()
    {
        if (_link is null) return;
        Marshal.FinalReleaseComObject(_link);
        _link = null!;
    }

    private static string? Read(Action<StringBuilder, int> get)
    {
        var buffer = new StringBuilder(MaxPath);
        get(buffer, buffer.Capacity);
        return buffer.Length == 0 ? null : buffer.ToString();
    }

    [ComImport, Guid("00021401-0000-0000-C000-000000000046")]
    private class ShellLinkObject
    {
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214F9-0000-0000-C000-000000000046")]
    private interface IShellLinkW
    {
        void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cch, IntPtr pfd, uint fFlags);
        void GetIDList(out IntPtr ppidl);
        void SetIDList(IntPtr pidl);
        void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cch);
        void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
        void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cch);
        void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
        void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cch);
        void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
        void GetHotkey(out short pwHotkey);
        void SetHotkey(short wHotkey);
        void GetShowCmd(out int piShowCmd);
        void SetShowCmd(int iShowCmd);
        void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cch, out int piIcon);
        void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
        void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, uint dwReserved);
        void Resolve(IntPtr hwnd, uint fFlags);
        void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
    }
}
