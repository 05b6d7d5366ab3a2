using System.ComponentModel;
using Infragistics.Win.UltraWinToolbars;
using dalnetix.Client.Win.Base.Interfaces;

namespace dalnetix.Client.Win.Base.UIControls
{
    /// <summary>
    /// A toolbars manager whose tool clicks are reported to the form or control that holds it (its
    /// IAuditingContainer), which records them for the usage audit; the module specifier names the
    /// application and section the toolbar belongs to.
    /// </summary>
    public class UltraToolbarsManager4U : UltraToolbarsManager
    {
        public UltraToolbarsManager4U(IContainer container, IAuditingContainer auditingContainer, IModuleSpecifier moduleSpecifier)
            : base(container)
        {
            AuditingContainer = auditingContainer;
            ModuleSpecifier = moduleSpecifier;
            // Subscribed first, so the click is audited before the holder's own handlers run.
            ToolClick += OnToolClickAudit;
        }

        public IAuditingContainer AuditingContainer { get; }

        public IModuleSpecifier ModuleSpecifier { get; }

        private void OnToolClickAudit(object sender, ToolClickEventArgs e)
        {
            AuditingContainer?.AuditUIAction(this, e.Tool, AuditActionEnum.Click);
        }
    }
}
