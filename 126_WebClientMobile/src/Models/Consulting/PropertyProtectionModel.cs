/*
 * Holds a property's address, areas, values and insured risks. Household and immovable risks are
 * each stored once as English keys, exposed raw through HousholdRisks and ImmovableRisks and as
 * Czech labels through the Converted properties. The Converted properties also fold the separate
 * HouseholdResp and ImmovableResp flags in and out as the label "Odpovědnost". Priority likewise
 * shares one field with PriorityConverted.
 */
using Dalnetix.Core.Dto;

namespace WebClient.Mobile.Models.Consulting
{
    public class PropertyProtectionModel : ISupportsLogging
    {
        public PropertyProtectionModel()
        {
            Psc = string.Empty;
            City = string.Empty;
            Street = string.Empty;
            Priority = string.Empty;
        }
        public Guid Id { get; set; }
        public Guid PropertyId { get; set; }
        public bool InfoFromExisting { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string Psc { get; set; }
        public decimal TotalArea { get; set; }
        public decimal AtticArea { get; set; }
        public decimal SecFlArea { get; set; }
        public decimal FirstFlArea { get; set; }
        public decimal CellarArea { get; set; }
        public decimal NumberOfFl { get; set; }
        public decimal FlArea { get; set; }
        public decimal ImmovableValue { get; set; }
        public decimal OtherObjValue { get; set; }
        public decimal HouseholdValue { get; set; }
        List<string> _housholdRisks;

        public List<string> HouseholdRisksConverted
        {
            get
            {
                // Maps each stored key to its label and appends "Odpovědnost" when HouseholdResp
                // is set; a key with no mapping becomes a null entry.
                if (_housholdRisks == null)
                    return null;
                var result = _housholdRisks.Select(x => x.TryConvertRisk()).ToList();
                if (HouseholdResp)
                    result.Add("Odpovědnost");
                return result;

            }
            set
            {
                // Removes "Odpovědnost" from the caller's own list, changing it in place, and sets
                // HouseholdResp if the label was present; this setter never clears the flag. value
                // must not be null.
                if (value.Remove("Odpovědnost"))
                    HouseholdResp = true;
                _housholdRisks = value.Select(x => x.TryConvertRiskValue()).ToList();
            }
        }

        public List<string> HousholdRisks
        {
            get { return _housholdRisks; }
            set { _housholdRisks = value; }
        }


        List<string> _immovableRisks;

        /// <summary>
        /// Works like HouseholdRisksConverted, but uses _immovableRisks and ImmovableResp.
        /// </summary>
        public List<string> ImmovableRisksConverted
        {
            get
            {
                if (_immovableRisks == null)
                    return null;
                var result = _immovableRisks.Select(x => x.TryConvertRisk()).ToList();
                if (ImmovableResp)
                    result.Add("Odpovědnost");
                return result;

            }
            set
            {
                if (value.Remove("Odpovědnost"))
                    ImmovableResp = true;
                _immovableRisks = value.Select(x => x.TryConvertRiskValue()).ToList();
            }
        }

        public List<string> ImmovableRisks
        {
            get { return _immovableRisks; }
            set { _immovableRisks = value; }
        }
        public bool HouseholdResp { get; set; }
        public bool ImmovableResp { get; set; }

        string _priority;
        /// <summary>
        /// The setter stores the value in uppercase. The getter returns null for null or empty,
        /// otherwise the first character uppercased plus the rest lowercased, so "high" is stored
        /// as "HIGH" and read back as "High".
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

        /// <summary>
        /// Reads and writes the same field without changing case, so after a PriorityConverted
        /// assignment it shows the uppercase form.
        /// </summary>
        public string Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        public string Type { get; set; }
    }
}
