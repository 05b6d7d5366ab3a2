/*
 * Abstract toolbar built on a shared UltraToolbarsManager. The constructor checks the key and
 * manager, installs MyCreationFilter when a form reference is given, then docks the toolbar and
 * subscribes to the manager's events. Drag-end and customize-dialog-closed events are re-raised as
 * this class's own events. Subclasses must handle tool clicks, value changes and the parent form's
 * Shown event.
 */
using System;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.App.Controls.Base;
using Infragistics.Win.UltraWinToolbars;

namespace welvolor.dalnetix.Client.Win.Base.Controls
{

    /// <summary>
    /// A base class for toolbar management
    /// </summary>
    public abstract class ToolbarBase : UltraToolbar
    {
        /// <summary>
        /// Holds the tool key and the drag action name as plain strings.
        /// </summary>
        public class ToolDragEventArgs
        {
            public string DragAction { get; set; }

            public string ToolKey { get; set; }

            public ToolDragEventArgs(ToolBase tool, ToolDragAction dragAction)
            {
                DragAction = dragAction.ToString();
                ToolKey = tool.Key;
            }
        }

        public event EventHandler<ToolbarBase.ToolDragEventArgs> AfterToolDragEnd = null;
        public event EventHandler AfterCustomizeDialogClosed = null;

        protected UltraToolbarsManager ToolbarManager { get; private set; }
        protected IObjectSelector ObjectSelector { get; private set; }
        protected IQuickCustomizerControlReference FormReference { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">Key for toolbar</param>
        /// <param name="tbManager">Main toolbar manager for current form</param>
        protected ToolbarBase(string key, UltraToolbarsManager tbManager, IObjectSelector objectSelector = null, IQuickCustomizerControlReference FormReference = null)
            : base(key)
        {
            // An empty key or a null manager throws before any state is set.
            if (string.IsNullOrEmpty(key) || tbManager == null)
            {
                throw new ArgumentNullException(
                    $"Can not instantiate UltraToolbar class.");
            }
            this.ToolbarManager = tbManager;
            this.ObjectSelector = objectSelector;
            this.FormReference = FormReference;
            if (this.FormReference != null)
            {
                // The manager's creation filter is replaced, so on a shared manager the last
                // toolbar given a form reference decides it.
                this.ToolbarManager.CreationFilter = new MyCreationFilter() { FormReference = this.FormReference };
            }
            InitializeToolbar(key);
        }

        private void InitializeToolbar(string key)
        {
            // Docks at the first row and column.
            this.DockedColumn = 0;
            this.DockedRow = 0;
            this.Settings.ToolDisplayStyle =
                ToolDisplayStyle.ImageAndText;

            // if name is not set to Text new
            // toolbar might look messed up
            this.Text = key;
            // These are manager-wide events, so every toolbar instance receives clicks and changes
            // for all tools of the manager and its handlers must filter by tool.
            this.ToolbarManager.ToolClick +=
              ToolbarManager_ToolClick;
            this.ToolbarManager.ToolValueChanged +=
                ToolbarManager_ToolValueChanged;

            this.ToolbarManager.AfterToolDragEnd +=
                ToolbarManager_AfterToolDragEnd;
            this.ToolbarManager.AfterCustomizeDialogClosed +=
                ToolbarManager_AfterCustomizeDialogClosed;
        }

        private void ToolbarManager_AfterCustomizeDialogClosed(object sender,
            EventArgs e)
        {
            // Re-raised with the manager as sender; nothing happens when no one subscribed.
            if (AfterCustomizeDialogClosed != null)
            {
                AfterCustomizeDialogClosed(sender, e);
            }
        }


        /// <summary>
        /// Virtual, so subclasses can change how drag ends are forwarded.
        /// </summary>
        public virtual void ToolbarManager_AfterToolDragEnd(object sender,
            AfterToolDragEventArgs e)
        {
            if (AfterToolDragEnd != null)
            {
                // The drag action is passed on as its enum name.
                AfterToolDragEnd(sender, new ToolDragEventArgs(e.Tool,
                    e.DragAction));
            }
        }

        protected abstract void ToolbarManager_ToolValueChanged(object sender,
            ToolEventArgs e);

        protected abstract void ToolbarManager_ToolClick(object sender,
            ToolClickEventArgs e);

        /// <summary>
        /// Not subscribed here; the subclass or its caller connects it.
        /// </summary>
        public abstract void ParentForm_Shown(object sender, EventArgs e);
    }
}
