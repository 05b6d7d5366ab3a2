/*
 * Reports the value 1 for every date from StartYear onward, with no end year, and ignores Base.
 * January of StartYear is marked. IsVisible is forced true, so the item shows even when Base is
 * zero.
 */
using System;

namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class DeathRiskSimulationItem : RiskSimulationItem
    {
        public override void Calculate(DateTime date, out int value, out MarkerItem markerItem)
        {
            value = 0;
            markerItem = null;

            if (!IsActive)
                return;

            // If StartYear is left at 0, every date qualifies once the item is active.
            if (date.Year >= StartYear)
            {
                value = 1;

                if (date.Year == StartYear && date.Month == 1)
                {
                    markerItem = new MarkerItem { Text = $"Smrt - {SourceName}" };
                }
            }
        }

        public override bool IsVisible => true;
    }
}
