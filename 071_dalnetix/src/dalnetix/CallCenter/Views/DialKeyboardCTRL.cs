/*
 * Shows a telephone-style keypad of twelve Infragistics buttons in a four-row, three-column table,
 * and reports each press as an event. Every button's Click goes to one shared handler. That
 * handler wraps the button's caption in KeyPressedEventArgs and raises OnKeyPressedEventHandler.
 * The constructor runs the designer setup before it assigns the style set name.
 */
#region usings

using System;
using System.ComponentModel;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Controls;
using TelsaVio.Client.Win.Base.Services;

#endregion

namespace Dalnetix.CallCenter.Views
{
    public class DialKeyboardCTRL : AppBaseUserControl
    {
        #region events and delagates

        /// <summary>
        /// The key value is the caption of the pressed button, such as "5" or "#", not the button's
        /// name.
        /// </summary>
        public class KeyPressedEventArgs : EventArgs
        {
            public string Key { get; set; }

            public KeyPressedEventArgs(string keyPressed)
            {
                Key = keyPressed;
            }
        }

        public delegate void KeyPressedEventHandler(object sender, KeyPressedEventArgs e);

        public event KeyPressedEventHandler OnKeyPressedEventHandler;

        /// <summary>
        /// If nothing is subscribed, the press is simply dropped.
        /// </summary>
        protected void OnKeyPressed(KeyPressedEventArgs e)
        {
            if (OnKeyPressedEventHandler != null)
                OnKeyPressedEventHandler(this, e);
        }

        #endregion

        public DialKeyboardCTRL()
        {
            InitializeComponent();

            InitializeComponents();
        }

        private void InitializeComponents()
        {
            IGStyleSetName = "BaseStyle";
        }

        /// <summary>
        /// All twelve buttons share this handler. The cast throws if the handler is attached to a
        /// control that is not an UltraButton, and editing a button's caption changes the key that
        /// is reported.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            var btn = (Infragistics.Win.Misc.UltraButton)sender;

            OnKeyPressed(new KeyPressedEventArgs(((Control)btn).Text));

        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        /// <summary>
        /// Places the buttons by (column, row), with columns sized 33, 34 and 33 percent. For
        /// example, btn0 sits at column 1, row 3, the middle of the bottom row between * and #.
        /// </summary>
        private ImprovedTableLayoutPanelCTRL tlpMain;
        private Infragistics.Win.Misc.UltraButton btnNumberSign;
        private Infragistics.Win.Misc.UltraButton btn0;
        private Infragistics.Win.Misc.UltraButton btnAsterix;
        private Infragistics.Win.Misc.UltraButton btn9;
        private Infragistics.Win.Misc.UltraButton btn8;
        private Infragistics.Win.Misc.UltraButton btn7;
        private Infragistics.Win.Misc.UltraButton btn6;
        private Infragistics.Win.Misc.UltraButton btn5;
        private Infragistics.Win.Misc.UltraButton btn4;
        private Infragistics.Win.Misc.UltraButton btn3;
        private Infragistics.Win.Misc.UltraButton btn2;
        private Infragistics.Win.Misc.UltraButton btn1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            tlpMain = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL(components);
            btnNumberSign = new Infragistics.Win.Misc.UltraButton();
            btn0 = new Infragistics.Win.Misc.UltraButton();
            btnAsterix = new Infragistics.Win.Misc.UltraButton();
            btn9 = new Infragistics.Win.Misc.UltraButton();
            btn8 = new Infragistics.Win.Misc.UltraButton();
            btn7 = new Infragistics.Win.Misc.UltraButton();
            btn6 = new Infragistics.Win.Misc.UltraButton();
            btn5 = new Infragistics.Win.Misc.UltraButton();
            btn4 = new Infragistics.Win.Misc.UltraButton();
            btn3 = new Infragistics.Win.Misc.UltraButton();
            btn2 = new Infragistics.Win.Misc.UltraButton();
            btn1 = new Infragistics.Win.Misc.UltraButton();
            tlpMain.SuspendLayout();
            SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 3;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33F));
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 34F));
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33F));
            tlpMain.Controls.Add(btnNumberSign, 2, 3);
            tlpMain.Controls.Add(btn0, 1, 3);
            tlpMain.Controls.Add(btnAsterix, 0, 3);
            tlpMain.Controls.Add(btn9, 2, 2);
            tlpMain.Controls.Add(btn8, 1, 2);
            tlpMain.Controls.Add(btn7, 0, 2);
            tlpMain.Controls.Add(btn6, 2, 1);
            tlpMain.Controls.Add(btn5, 1, 1);
            tlpMain.Controls.Add(btn4, 0, 1);
            tlpMain.Controls.Add(btn3, 2, 0);
            tlpMain.Controls.Add(btn2, 1, 0);
            tlpMain.Controls.Add(btn1, 0, 0);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 4;
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 26F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 24F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            tlpMain.Size = new System.Drawing.Size(308, 260);
            tlpMain.TabIndex = 0;
            // 
            // btnNumberSign
            // 
            btnNumberSign.Dock = DockStyle.Fill;
            btnNumberSign.Location = new System.Drawing.Point(207, 196);
            btnNumberSign.Margin = new Padding(2);
            btnNumberSign.Name = "btnNumberSign";
            btnNumberSign.Size = new System.Drawing.Size(99, 62);
            btnNumberSign.TabIndex = 11;
            btnNumberSign.Text = "#";
            btnNumberSign.Click += btn_Click;
            // 
            // btn0
            // 
            btn0.Dock = DockStyle.Fill;
            btn0.Location = new System.Drawing.Point(103, 196);
            btn0.Margin = new Padding(2);
            btn0.Name = "btn0";
            btn0.Size = new System.Drawing.Size(100, 62);
            btn0.TabIndex = 10;
            btn0.Text = "0";
            btn0.Click += btn_Click;
            // 
            // btnAsterix
            // 
            btnAsterix.Dock = DockStyle.Fill;
            btnAsterix.Location = new System.Drawing.Point(2, 196);
            btnAsterix.Margin = new Padding(2);
            btnAsterix.Name = "btnAsterix";
            btnAsterix.Size = new System.Drawing.Size(97, 62);
            btnAsterix.TabIndex = 9;
            btnAsterix.Text = "*";
            btnAsterix.Click += btn_Click;
            // 
            // btn9
            // 
            btn9.Dock = DockStyle.Fill;
            btn9.Location = new System.Drawing.Point(207, 134);
            btn9.Margin = new Padding(2);
            btn9.Name = "btn9";
            btn9.Size = new System.Drawing.Size(99, 58);
            btn9.TabIndex = 8;
            btn9.Text = "9";
            btn9.Click += btn_Click;
            // 
            // btn8
            // 
            btn8.Dock = DockStyle.Fill;
            btn8.Location = new System.Drawing.Point(103, 134);
            btn8.Margin = new Padding(2);
            btn8.Name = "btn8";
            btn8.Size = new System.Drawing.Size(100, 58);
            btn8.TabIndex = 7;
            btn8.Text = "8";
            btn8.Click += btn_Click;
            // 
            // btn7
            // 
            btn7.Dock = DockStyle.Fill;
            btn7.Location = new System.Drawing.Point(2, 134);
            btn7.Margin = new Padding(2);
            btn7.Name = "btn7";
            btn7.Size = new System.Drawing.Size(97, 58);
            btn7.TabIndex = 6;
            btn7.Text = "7";
            btn7.Click += btn_Click;
            // 
            // btn6
            // 
            btn6.Dock = DockStyle.Fill;
            btn6.Location = new System.Drawing.Point(207, 67);
            btn6.Margin = new Padding(2);
            btn6.Name = "btn6";
            btn6.Size = new System.Drawing.Size(99, 63);
            btn6.TabIndex = 5;
            btn6.Text = "6";
            btn6.Click += btn_Click;
            // 
            // btn5
            // 
            btn5.Dock = DockStyle.Fill;
            btn5.Location = new System.Drawing.Point(103, 67);
            btn5.Margin = new Padding(2);
            btn5.Name = "btn5";
            btn5.Size = new System.Drawing.Size(100, 63);
            btn5.TabIndex = 4;
            btn5.Text = "5";
            btn5.Click += btn_Click;
            // 
            // btn4
            // 
            btn4.Dock = DockStyle.Fill;
            btn4.Location = new System.Drawing.Point(2, 67);
            btn4.Margin = new Padding(2);
            btn4.Name = "btn4";
            btn4.Size = new System.Drawing.Size(97, 63);
            btn4.TabIndex = 3;
            btn4.Text = "4";
            btn4.Click += btn_Click;
            // 
            // btn3
            // 
            btn3.Dock = DockStyle.Fill;
            btn3.Location = new System.Drawing.Point(207, 2);
            btn3.Margin = new Padding(2);
            btn3.Name = "btn3";
            btn3.Size = new System.Drawing.Size(99, 61);
            btn3.TabIndex = 2;
            btn3.Text = "3";
            btn3.Click += btn_Click;
            // 
            // btn2
            // 
            btn2.Dock = DockStyle.Fill;
            btn2.Location = new System.Drawing.Point(103, 2);
            btn2.Margin = new Padding(2);
            btn2.Name = "btn2";
            btn2.Size = new System.Drawing.Size(100, 61);
            btn2.TabIndex = 1;
            btn2.Text = "2";
            btn2.Click += btn_Click;
            // 
            // btn1
            // 
            btn1.Dock = DockStyle.Fill;
            btn1.Location = new System.Drawing.Point(2, 2);
            btn1.Margin = new Padding(2);
            btn1.Name = "btn1";
            btn1.Size = new System.Drawing.Size(97, 61);
            btn1.TabIndex = 0;
            btn1.Text = "1";
            btn1.Click += btn_Click;
            // 
            // DialKeyboardCTRL
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tlpMain);
            Name = "DialKeyboardCTRL";
            Size = new System.Drawing.Size(308, 260);
            tlpMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
