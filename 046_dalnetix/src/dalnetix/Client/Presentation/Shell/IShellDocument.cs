/*
 * Describes a disposable shell document that has a title, a view and a restore name. Its close is
 * checked through CanClose, and it is told when it is activated or deactivated.
 */
using System;

namespace dalnetix.Client.Presentation.Shell
{
    public interface IShellDocument : IDisposable
    {
        string Title { get; }

        event EventHandler TitleChanged;

        object View { get; }

        string RestoreName { get; }

        bool CanClose();

        event EventHandler CloseRequested;

        void Activated();

        void Deactivated();
    }
}
