/*
 * Carries an id and a summary request type whose only member is RefreshSyncDistricts; the
 * parameterless constructor leaves both at their defaults, which for the enum is that member.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE.Providers
{
    public class SummaryRequestItem
    {
        public enum SummaryRequestType
        {
            RefreshSyncDistricts,
        }

        public Guid Id { get; set; }

        public SummaryRequestType SummaryType { get; set; }

        public SummaryRequestItem()
        {
        }

        public SummaryRequestItem(Guid id, SummaryRequestType summaryType)
        {
            Id = id;
            SummaryType = summaryType;
        }
    }
}
