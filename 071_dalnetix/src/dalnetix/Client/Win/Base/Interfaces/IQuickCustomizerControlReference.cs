using Infragistics.Win.UltraWinToolbars;

namespace dalnetix.Client.Win.Base.Interfaces;

/// <summary>
/// Allows user to point out the QuickCustomizer associated with a given control
/// </summary>
public interface IQuickCustomizerControlReference
{
    /// <summary>
    /// Popup that acts as the quick customizer for this control.
    /// </summary>
    PopupControlBase QuickCustomizerControlReference { get; set; }
}
