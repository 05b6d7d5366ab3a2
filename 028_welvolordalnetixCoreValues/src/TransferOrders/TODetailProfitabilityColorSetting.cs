/*
 * Holds one profitability color band for an FSM type key: a decimal level range, a label text, a
 * validity window and a color parsed from a comma-separated RGB string. The constructor falls back
 * to transparent whenever that string does not give exactly three valid components. A nested
 * comparer treats two bands as equal when their Text matches, so distinct or grouping operations
 * keep one band per label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace welvolor.dalnetix.Core.Values.TransferOrders
{
    public class TODetailProfitabilityColorSetting
    {
        public TODetailProfitabilityColorSetting(string pFSMTypeKey, decimal pLevelFrom, decimal pLevelTo, string pColorRGB, string pText, DateTime pValidFrom, DateTime pValidTo)
        {
            this.LevelFrom = pLevelFrom;
            this.LevelTo = pLevelTo;
            this.FSMTypeKey = pFSMTypeKey;
            this.Text = pText;
            this.ValidFrom = pValidFrom;
            this.ValidTo = pValidTo;
            var colors = pColorRGB.Split(',');

            // For example "255,0,0" gives red, while "255,0" or "1,2,3,4" gives transparent.
            if ((colors == null) || (colors.Length != 3))
            {
                this.ProfitabilityColor = System.Drawing.Color.Transparent;
            }
            else
            {
                try
                {
                    // int.Parse throws on non-numeric parts, and FromArgb throws for values
                    // outside 0 to 255; both cases land in the catch.
                    this.ProfitabilityColor = System.Drawing.Color.FromArgb(int.Parse(colors[0]), int.Parse(colors[1]), int.Parse(colors[2]));
                }
                catch
                {
                    this.ProfitabilityColor = System.Drawing.Color.Transparent;
                }
            }           
        }

        public decimal LevelFrom { get; set; }
        public decimal LevelTo { get; set; }
        public string FSMTypeKey { get; set; }
        public string Text { get; set; }
        public Color ProfitabilityColor { get; set; }
        public System.DateTime ValidFrom { get; set; }
        public System.DateTime ValidTo { get; set; }

        /// <summary>
        /// Compare two TODetailProfitabilityColorSettings with each other
        /// </summary>
        public class TODetailProfitabilityColorSettingComparer : IEqualityComparer<TODetailProfitabilityColorSetting>
        {
            public bool Equals(TODetailProfitabilityColorSetting x, TODetailProfitabilityColorSetting y)
            {
                // Only Text decides equality; levels, key, color and dates are ignored.
                return x.Text.Equals(y.Text);
            }

            public int GetHashCode(TODetailProfitabilityColorSetting obj)
            {
                return obj.Text.GetHashCode();
            }
        }
    }
}
