/*
 * Declares a contract exposing a settable reference to a quick customizer popup control.
 */
using Infragistics.Win.UltraWinToolbars;

namespace welvolor.dalnetix.Client.Win.App.Controls.Base;

public interface IQuickCustomizerControlReference
{
    PopupControlBase QuickCustomizerControlReference { get; set; }
}
