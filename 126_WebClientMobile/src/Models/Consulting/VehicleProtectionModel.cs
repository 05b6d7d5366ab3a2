/*
 * Describes a vehicle to insure and its chosen risks. Like PropertyProtectionModel, it stores
 * risks once as English keys, shown as Czech labels through RisksConverted, and stores priority
 * once in uppercase, shown capitalized through PriorityConverted. The constructor empties its four
 * strings.
 */
using Dalnetix.Core.Dto;

namespace WebClient.Mobile.Models.Consulting
{
    public class VehicleProtectionModel : ISupportsLogging
    {
        public VehicleProtectionModel()
        {
            Priority = string.Empty;
            CarPlate = string.Empty;
            DescType = string.Empty;
            Type = string.Empty;
        }
        public Guid Id { get; set; }
        public bool InfoFromExisting { get; set; }
        public string CarPlate { get; set; }
        public string DescType { get; set; }
        public string Type { get; set; }
        public decimal Value { get; set; }
        public bool UseInForeign { get; set; }
        public bool FulfLegOblig { get; set; }

        List<string> _risks;
        /// <summary>
        /// No liability flag is folded in here. The getter maps each key with TryConvertRisk and
        /// the setter maps with TryConvertRiskValue; unmatched entries become null, and a null
        /// value throws in the setter.
        /// </summary>
        public List<string> RisksConverted
        {
            get
            {
                if (_risks == null)
                    return null;
                return _risks.Select(x => x.TryConvertRisk()).ToList();
            }
            set { _risks = value.Select(x => x.TryConvertRiskValue()).ToList(); }
        }

        public List<string> Risks
        {
            get { return _risks; }
            set { _risks = value; }
        }

        public decimal Glass { get; set; }


        string _priority;
        /// <summary>
        /// Uses the same rule as PropertyProtectionModel, so "low" is stored as "LOW" and read back
        /// as "Low", and an empty value reads as null.
        /// </summary>
        public string PriorityConverted
        {
            get
            {
                if (string.IsNullOrEmpty(_priority))
                    return null;
                return _priority.First().ToString().ToUpper() + string.Join("", _priority.ToLower().Skip(1));
            }
            set
            {
                _priority = value != null ? value.ToUpper() : null;
            }
        }

        public string Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }
    }
}
