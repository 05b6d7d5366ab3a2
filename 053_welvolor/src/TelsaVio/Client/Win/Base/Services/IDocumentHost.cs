/*
 * Describes a window that lists its documents and the active one, shows a document with optional
 * restore data, and accepts queued actions.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using dalnetix.Client.Presentation.Shell;

namespace TelsaVio.Client.Win.Base.Services;

public interface IDocumentHost : IWin32Window
{
	IReadOnlyList<object> Documents { get; }
	object ActiveDocument { get; }

	void ShowDocument(object document, RestoreDescriptor restore = null);
	void BeginInvoke(System.Action action);
}
