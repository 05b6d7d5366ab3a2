/*
 * Key with its value as text, number or date; StartSession and AppendItems take lists of these.
 */
namespace Dalnetix.Audit.Contract.Dto;
public class AuditValueDto
{
    public string Key { get; set; }
    public string Value { get; set; }
    public decimal? NumericValue { get; set; }
    public DateTime? DateValue { get; set; }
}
