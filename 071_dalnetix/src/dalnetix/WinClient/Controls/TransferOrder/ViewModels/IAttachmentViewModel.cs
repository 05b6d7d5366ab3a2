/*
 * Read-only Infragistics extended observable collection of attachment view models, plus an
 * Editable flag.
 */
using Infragistics.Collections;

namespace Dalnetix.WinClient.Controls.TransferOrder.ViewModels;

public interface IAttachmentViewModel
{
    ObservableCollectionExtended<AttachmentViewModel> Attachments { get; }

    bool Editable { get; }
}
