/*
 * Holds the display and edit settings for one detail grid column. The object is filled by a single
 * constructor call, and every property stays settable afterwards. The constructor stores most
 * arguments as given and turns a color name into a Color, with transparent as the fallback.
 */
using System.Drawing;

namespace welvolor.dalnetix.Core.Values.TransferOrders
{
    public class TODetailColumnSetting
    {
        public TODetailColumnSetting(string pColumnName, bool? pEditable, int? pSorder, string pColorName, bool? pTabStop, string pFormula, bool pUseDelayFormulas, string pFormulaGroup, string pSetFormulaGroup, bool pVisible, string pColumnLabel, bool pAllowNegative, bool pNegativeOnly, string pRequiredRole)
        {
            // Nullable and string arguments are stored unchanged, so a null passed in stays null
            // on the property.
            this.ColumnName = pColumnName;
            this.Editable = pEditable;
            this.Sorder = pSorder;
            this.Formula = pFormula;
            this.UseDelayFormulas = pUseDelayFormulas;
            this.FormulaGroup = pFormulaGroup;
            this.SetFormulaGroup = pSetFormulaGroup;

            // A null or empty color name skips the lookup entirely and gives a transparent
            // background.
            if (string.IsNullOrEmpty(pColorName)) { this.BackColor = Color.Transparent; }
            else
            {
                // Color.FromName does not throw for an unknown name; it returns a color with zero
                // alpha. The catch is only a last-resort fallback for other failures.
                try { this.BackColor = Color.FromName(pColorName); }
                catch { this.BackColor = Color.Transparent; }
            }

            this.TabStop = pTabStop;
            this.Visible = pVisible;
            this.ColumnLabel = pColumnLabel;
            this.AllowNegative = pAllowNegative;
            this.NegativeOnly = pNegativeOnly;
            this.RequiredRole = pRequiredRole;
        }

        public string ColumnName { get; set; }
        public bool? Editable { get; set; }
        public int? Sorder { get; set; }
        public Color BackColor { get; set; }
        public bool? TabStop { get; set; }
        public string Formula { get; set; }
        public bool UseDelayFormulas { get; set; }
        public string FormulaGroup { get; set; }
        public string SetFormulaGroup { get; set; }
        public bool Visible { get; set; }
        public string ColumnLabel { get; set; }
        public bool AllowNegative { get; set; }
        public bool NegativeOnly { get; set; }
        public string RequiredRole { get; set; }
    }
}
