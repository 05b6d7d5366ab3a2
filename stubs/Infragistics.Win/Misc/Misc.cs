// Stand-in for Infragistics.Win.Misc (Infragistics Windows Forms): label, button, group boxes,
// panel, splitter and popup container, each on the nearest Windows Forms control and keeping the
// look values a screen gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public abstract class ControlBase : Button, UltraControlBase
    {
        public string StyleSetName { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Color BackColorInternal { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
    }

    public class UltraButton : ControlBase
    {
        public bool AcceptsFocus { get; set; } = true;
        /// <summary>Horizontal and vertical space around the content.</summary>
        public new Size Padding
        {
            get => new Size(base.Padding.Left, base.Padding.Top);
            set => base.Padding = new Padding(value.Width, value.Height, value.Width, value.Height);
        }

        public UIElementButtonStyle ButtonStyle { get; set; }
        public Size ImageSize { get; set; }
        public bool WrapText { get; set; }
    }

    public class UltraLabel : Label, UltraControlBase
    {
        public string StyleSetName { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Color BackColorInternal { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public bool WrapText { get; set; } = true;
        /// <summary>Horizontal and vertical space around the content.</summary>
        public new Size Padding
        {
            get => new Size(base.Padding.Left, base.Padding.Top);
            set => base.Padding = new Padding(value.Width, value.Height, value.Width, value.Height);
        }

    }

    public class UltraGroupBox : GroupBox, UltraControlBase, ISupportInitialize
    {
        public string StyleSetName { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Color BackColorInternal { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UltraExpandableGroupBox : GroupBox, UltraControlBase
    {
        private bool _expanded = true;

        public string StyleSetName { get; set; }
        public Size ExpandedSize { get; set; }

        /// <summary>Collapsing keeps the expanded size to come back to.</summary>
        public bool Expanded
        {
            get => _expanded;
            // This stub only stores the flag and raises ExpandedStateChanged on a real change;
            // unlike Infragistics, it never resizes the group box or hides its contents when
            // collapsed.
            set
            {
                if (_expanded == value) return;
                _expanded = value;
                ExpandedStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ExpandedStateChanged;
    }

    public class UltraExpandableGroupBoxPanel : Panel
    {
    }

    public class UltraPanel : Panel, UltraControlBase
    {
        public UltraPanel()
        {
            ClientArea = new Panel { Dock = DockStyle.Fill };
            Controls.Add(ClientArea);
        }

        public string StyleSetName { get; set; }
        /// <summary>The panel that holds the children.</summary>
        public Panel ClientArea { get; }
    }

    public class UltraSplitter : Splitter, UltraControlBase
    {
        public string StyleSetName { get; set; }
        public int ButtonExtent { get; set; }
        public int RestoreExtent { get; set; }

        private bool _collapsed;
        /// <summary>
        /// Collapsing hides the control the splitter sizes (the one docked on the same side just
        /// behind it, as for a WinForms Splitter); expanding shows it again.
        /// </summary>
        public bool Collapsed
        {
            get => _collapsed;
            set
            {
                _collapsed = value;
                var target = SizedControl();
                if (target != null) target.Visible = !value;
            }
        }

        private Control SizedControl()
        {
            if (Parent == null) return null;
            int index = Parent.Controls.GetChildIndex(this);
            for (int i = index + 1; i < Parent.Controls.Count; i++)
            {
                var c = Parent.Controls[i];
                if (c.Dock == Dock) return c;
            }
            return null;
        }
    }

    /// <summary>Shows a control as a drop-down under another control.</summary>
    public class UltraPopupControlContainer : Component
    {
        public UltraPopupControlContainer() { }
        public UltraPopupControlContainer(IContainer container) { container?.Add(this); }

        public Control PopupControl { get; set; }
        public Size PreferredDropDownSize { get; set; }
        public DropDownResizeHandleStyle DropDownResizeHandleStyle { get; set; }

        public event EventHandler Closed;

        /// <summary>
        /// In this stub the owner argument is ignored: the popup control is only moved within its
        /// own parent, resized when a preferred size is set, and made visible, while Infragistics
        /// shows it in a separate drop-down window near the owner.
        /// </summary>
        public void Show(Control owner, Point location)
        {
            if (PopupControl != null)
            {
                PopupControl.Location = location;
                if (!PreferredDropDownSize.IsEmpty) PopupControl.Size = PreferredDropDownSize;
                PopupControl.Visible = true;
            }
        }

        public void Close()
        {
            if (PopupControl != null) PopupControl.Visible = false;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Infragistics.Win.Misc.CommonControls
{
    public enum AnimationType { Dial3 }

    /// <summary>An animation player; the stand-in keeps the source and shows no frames.</summary>
    public class AnimationControl : PictureBox
    {
        public AnimationType AnimationSource { get; set; }
        public string FileName { get; set; }
        public bool AutoCenter { get; set; }
        public bool AutoPlay { get; set; }
        public bool Transparent { get; set; }

        public void Play() { }
        public void Stop() { }
    }
}
