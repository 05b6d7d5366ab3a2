/*
 * Declares a contract for recording UI actions on a plain control, a toolbar tool, or a tab.
 */
using System.Windows.Forms;

using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;

namespace dalnetix.Client.Win.Base.Interfaces;

public enum AuditActionEnum {
    /// <summary>
    /// Click is set to 1, so a default value of 0 matches no member.
    /// </summary>
    Click = 1
}

public interface IAuditingContainer
{
    string Name { get; }

    void AuditUIAction(Control pSender, AuditActionEnum auditAction);
    void AuditUIAction(UltraToolbarsManager pToolbarMananager, ToolBase pTool, AuditActionEnum auditAction);
    void AuditUIAction(UltraTabControl pTabControl, UltraTab pTab, AuditActionEnum auditAction);
}
