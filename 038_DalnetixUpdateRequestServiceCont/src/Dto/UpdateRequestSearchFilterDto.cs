namespace Dalnetix.UpdateRequest.Service.Contract.Dto;

/// <summary>
/// Filter of FilteredList: requests created in the date range, of the owner; a null value does not
/// filter.
/// </summary>
public class UpdateRequestSearchFilterDto
{
    public DateTime? DateFrom { get; set; }
    public DateTime? DateTo { get; set; }
    public Guid? OwnerId { get; set; }
}
