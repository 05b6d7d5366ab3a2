/*
 * Carries one summary setting for the detail view of an FSM type key: a label, a property name, a
 * text, a grid formula and three flags. The constructor only copies its eight arguments, with no
 * validation and no derived values.
 */
namespace welvolor.dalnetix.Core.Values.TransferOrders
{
    public class TODetailSummarySetting
    {
        public TODetailSummarySetting(string pFSMTypeKey, string pLabel, string pProperty, string pText, string pGridFormula, bool pHidden, bool pDefinesColor, bool pWriteToProperty)
        {
            this.Label = pLabel;
            this.Property = pProperty;
            this.FSMTypeKey = pFSMTypeKey;
            this.Text = pText;
            this.GridFormula = pGridFormula;
            this.Hidden = pHidden;
            this.DefinesColor = pDefinesColor;
            this.WriteToProperty = pWriteToProperty;
        }

        public string FSMTypeKey { get; set; }
        public string Label { get; set; }
        public string Property { get; set; }
        public string Text { get; set; }
        public string GridFormula { get; set; }
        public bool Hidden { get; set; }
        public bool DefinesColor { get; set; }
        public bool WriteToProperty { get; set; }
    }
}
